/// <summary>
/// Named movement patterns, each member pinned to a fixed integer value for serialization.
/// </summary>
public enum MovementType { Straight = 0, BasicZigZag = 1, Strafe3 = 2, ChasePlayer = 3 };
