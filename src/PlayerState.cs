/// <summary>
/// Player modes: stopped, actively playing or shopping, with fixed integer values zero to two.
/// </summary>
public enum PlayerState { Stop = 0, Active = 1, Shopping = 2 };
