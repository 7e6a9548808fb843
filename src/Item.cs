/*
 * Holds an item's name, price and stats; AddTo is an empty virtual hook.
 */
using UnityEngine;

public class Item : MonoBehaviour
{

    public string Name;
    public int Price;

    public ShipStats shipStats;

    public virtual void AddTo(Ship ship)
    {

    }

}
