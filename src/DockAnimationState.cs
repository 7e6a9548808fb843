/// <summary>
/// Animation stages of a dock, each member pinned to a fixed integer value.
/// </summary>
public enum DockAnimationState { Closed = 0, Open = 1, Unboxed = 2 };
