/*
 * Shows one ship preview in the selection row, blacked out while locked, and restores its real
 * colours once it is unlocked.
 */
using UnityEngine;

public class ShipSelection : MonoBehaviour
{
    public Transform SpawnLocation;
    public ShipAvailability availability;
    public Ship ship;
    private ShipColorChanger colorChanger;

    public void Load(Ship newship, ShipAvailability SA)
    {
        ship = Instantiate(newship);
        // The preview hides the ship's character. Load needs a ShipColorChanger on the ship
        // prefab.
        ship.characterAnimationController.gameObject.SetActive(false);
        ship.transform.SetParent(SpawnLocation, false);
        ship.transform.position = SpawnLocation.position;
        availability = SA;
        colorChanger = ship.GetComponent<ShipColorChanger>();
        if (availability != ShipAvailability.Available)
        {
            colorChanger.ChangeTo(Color.black);
        }
    }

    public void UnlockAvailability()
    {
        //i dont like things happening in the other class
        colorChanger.ResetToOriginal();
    }

}
