/*
 * Holds a store entry's display name, cost and the Ship it refers to.
 */
using UnityEngine;

public class StoreItem : MonoBehaviour
{
    public string Name;
    public int cost;
    public Ship ship;
}
