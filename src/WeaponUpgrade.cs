using UnityEngine;

/// <summary>
/// Equipping adds this item's stat bonuses to the ship.
/// </summary>
public class WeaponUpgrade : Item
{
    public override void AddTo(Ship ship)
    {
        ship.AddModification(shipStats);
    }
}
