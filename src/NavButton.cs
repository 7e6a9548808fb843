/// <summary>
/// Identifies navigation buttons by the action they trigger, with fixed integer values.
/// </summary>
public enum NavButton { Change = 0, Settings = 1, Play = 2, Share = 3, Unlock = 4 };
