/// <summary>
/// Minigame lifecycle phases: preparation, active play, then end, numbered zero to two.
/// </summary>
public enum MinigameState { Prep = 0, Active = 1, End = 2 };
