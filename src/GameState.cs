/// <summary>
/// Top-level game phases: opening, gameplay, then post-game, with fixed integer values.
/// </summary>
public enum GameState { Opening = 0, Gameplay = 1, PostGame = 2 };
