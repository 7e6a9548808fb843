/*
 * Tracks which ships a user owns: Awake builds a name-keyed map marking every prefab as
 * purchasable, then marks names listed in UserData.current.Unlocks as Available. UnlockShip
 * updates both the map and the user data, and GetShipByName searches the prefab array with a
 * fallback.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockLibrary : MonoBehaviour
{


    public Ship[] ShipPrefabs;
    public UserManager userManager;

    public Dictionary<string, ShipAvailability> Library;

    private void Awake()
    {
        Library = GenerateUserLibrary();
  
        // UserData.current must be loaded before this Awake runs; saved names without a matching
        // prefab are ignored.
        for (int i = 0; i < UserData.current.Unlocks.Count; i++)
        {
            if (Library.ContainsKey(UserData.current.Unlocks[i]))
                Library[UserData.current.Unlocks[i]] = ShipAvailability.Available;
        }

    }


    public Dictionary<string, ShipAvailability> GenerateUserLibrary()
    {
        Dictionary<string, ShipAvailability> dict = new Dictionary<string, ShipAvailability>();
        for (int i = 0; i < ShipPrefabs.Length; i++)
        {
            // Dictionary.Add throws on a duplicate key, so two prefabs sharing a Name stop the
            // build.
            dict.Add(ShipPrefabs[i].Name, ShipAvailability.CanPurchase);   
        }
        return dict;
    }

    internal bool IsAvailable(string name)
    {
        if (Library.ContainsKey(name))
        {
            if (Library[name] == ShipAvailability.Available)
            {
                return true;
            }
        }
        return false;
    }

    public void UnlockShip(string shipName)
    {
        if (!Library.ContainsKey(shipName))
        {
            return;
        }

        Library[shipName] = ShipAvailability.Available;
        UserData.current.UnlockShip(shipName);
    }

    public Ship GetShipByName(string name)
    {
        Ship ship = System.Array.Find(ShipPrefabs, s => s.Name == name);
        if (ship == null)
        {
            Debug.LogError("Ship name not found: " + name + ". Returning Row Boat instead.");
            // If no prefab is named Row Boat either, null is returned.
            ship = System.Array.Find(ShipPrefabs, s => s.Name == "Row Boat");
        }
        return ship;
    }
}
