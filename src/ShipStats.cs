/*
 * Serializable bundle of four integer ship stats that stack fieldwise with the + operator, so
 * upgrades simply add on.
 */
using UnityEngine;

[System.Serializable]
public struct ShipStats
{
    public int damage;
    public int cooldownReduction;
    public int speed;
    public int turrets;

    public ShipStats(int dam, int rate, int spd, int turs)
    {
        damage = dam;
        cooldownReduction = rate;
        turrets = turs;
        speed = spd;
    }

    /// <summary>
    /// Adds each field separately with no clamping, e.g. damage 2 plus 3 gives 5.
    /// </summary>
    public static ShipStats operator +(ShipStats c1, ShipStats c2)
    {
        return new ShipStats(c1.damage + c2.damage, c1.cooldownReduction + c2.cooldownReduction, c1.speed + c2.speed, c1.turrets + c2.turrets);
    }
}
