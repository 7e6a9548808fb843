/// <summary>
/// Selects whether a points display refers to score or to money.
/// </summary>
public enum PointsUIType { Score = 0, Money = 1 };
