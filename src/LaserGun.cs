/*
 * Weapon subclass that adds only an empty Start method, no behaviour of its own.
 */
using UnityEngine;

public class LaserGun : Weapon
{
    void Start()
    {

    }
}
