/// <summary>
/// Modes a level controller can be in, each pinned to a fixed integer.
/// </summary>
public enum LevelControllerState { Moving = 0, Shop = 1, Stopped = 2, Tutorial = 3 };
