/// <summary>
/// Identifies who caused damage; Weapon.Fire stamps it onto each spawned projectile's Damage
/// component.
/// </summary>
public enum DamageSources { Player = 0, Enemy = 1, Environment = 2 };
