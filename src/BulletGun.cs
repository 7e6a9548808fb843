using UnityEngine;

/// <summary>
/// Its own Update hides Weapon.Update, so the cooldown here never counts down.
/// </summary>
public class BulletGun : Weapon
{
    void Start()
    {

    }

    void Update()
    {

    }
}
