/// <summary>
/// Selects the axis, vertical or horizontal, along which something is scaled.
/// </summary>
public enum ScaleDirection { Verticle = 0, Horizontal = 1 };
