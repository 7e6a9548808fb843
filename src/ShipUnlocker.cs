/*
 * Runs a dock minigame that spends carry-over currency to unlock a purchasable ship or a score
 * multiplier coupon. Start builds the list of ships that are marked CanPurchase and not yet
 * unlocked, and shows the out-of-order window when the currency is below the cost. Each click in
 * Update drives a small state machine: while Closed it counts down knocks and, once they run out
 * and the cost can be paid, opens the dock. While Open, the next click rolls for a ship or a
 * coupon, saves user data and moves to Unboxed, which has no click handling.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ShipUnlocker : MonoBehaviour
{
    public int CostToPlay;
    /// <summary>
    /// Chance per unbox of a ship while any remain; a roll above this gives a coupon instead.
    /// </summary>
    [Range(0, 1)]
    public float chanceForShip;
    /// <summary>
    /// Chance that a coupon is the x3 one rather than the x2 one.
    /// </summary>
    [Range(0, 1)]
    public float chanceFor3x;
    public GameObject Scorex2Coupon;
    public GameObject Scorex3Coupon;
    public Text CarryOverCurrencyLabel;
    public RectTransform OutOfOrderWindow;
    public UnlockLibrary unlockLibrary;
    public Animator dockAnimator;
    public ParticleSystem smokeEffect;
    public Transform shipSpawnLocation;
    public UnlockMessage unlockMessage;
    public Text knockText;
    public AudioSource knockSFX;
    public AudioSource unlockSFX;
    public AudioSource openDoorSFX;

    List<Ship> availableUnlocks;
    DockAnimationState dockAnimationState;
    /// <summary>
    /// Remaining clicks before the dock may open; starting at 5, the fifth click brings it to 0 and
    /// is the first that tries to pay.
    /// </summary>
    int knocks;
    Ship newShip;
    bool nothingToUnlock;

    void Start()
    {
        GenerateListOfUnlocks();
        OutOfOrderWindow.gameObject.SetActive(UserData.current.CarryOverCurrency < CostToPlay);
        dockAnimationState = DockAnimationState.Closed;

        knocks = 5;

    }

    void GenerateListOfUnlocks()
    {
        availableUnlocks = new List<Ship>();
        // Keeps prefabs the player cannot use yet and that are marked purchasable.
        for (int i = 0; i < unlockLibrary.ShipPrefabs.Length; i++)
            if(!unlockLibrary.IsAvailable(unlockLibrary.ShipPrefabs[i].Name) && unlockLibrary.ShipPrefabs[i].availability == ShipAvailability.CanPurchase)
                availableUnlocks.Add(unlockLibrary.ShipPrefabs[i]);

        foreach (Ship ship in availableUnlocks)
            print(ship.Name);
        // An empty list makes Update ignore every click.
        nothingToUnlock = availableUnlocks.Count <= 0;
    }


    void Update()
    {   
        if (Input.GetMouseButtonDown(0))

            if (EventSystem.current.IsPointerOverGameObject() || nothingToUnlock)
            {
                print("blocked");
            }
            else
            {
                if (dockAnimationState == DockAnimationState.Closed) {
                    knocks--;
                    // Short-circuit order means the currency is only spent once knocks reach zero
                    // and a ship remains; if the spend fails the click falls through to another
                    // knock, so each later click retries it.
                    if(availableUnlocks.Count > 0 && knocks <= 0 && UserData.current.SpendCarryOverCurrency(CostToPlay)) {
                        // Saved right away so the spent currency persists even if the unbox never
                        // happens.
                        UserData.current.Save();
                        dockAnimationState = DockAnimationState.Open;
                        dockAnimator.SetTrigger("Open");
                    }
                    else
                    {
                        //Knock the dock
                        dockAnimator.SetTrigger("Knock");
                        knockSFX.Play();
                        // The integer overload excludes its maximum, so the tilt is between -30
                        // and 29 degrees.
                        knockText.transform.rotation = Quaternion.Euler(0, 0, Random.Range(-30, 30));
                        knockText.text = $"<size=200>{knocks}</size>\nmore knocks!!";
                        knockText.GetComponent<Animator>().SetTrigger("Knock");
                    }
                }
                else if (dockAnimationState == DockAnimationState.Open)
                {
                    // Clicks are ignored while the door-opening animation state is still current.
                    if (!dockAnimator.GetCurrentAnimatorStateInfo(0).IsName("Dock_Doors_Open"))
                    {
                        dockAnimator.SetTrigger("Unbox");

                        float s = Random.Range(0f, 1f);
                        print(availableUnlocks.Count + " " + s);
                        // Example: with chanceForShip 0.3, a roll of 0.5 gives a coupon and 0.2
                        // gives a ship; with no ships left it is always a coupon.
                        if (availableUnlocks.Count <= 0 || s > chanceForShip)
                        {
                            s = Random.Range(0f, 1f);
                            print(s);
                            if(s <= chanceFor3x)
                            {
                                UserData.current.ScoreX3++;
                                unlockMessage.Show("Score Multiplier Added!", "Score x3");

                                GameObject coup = Instantiate(Scorex3Coupon, new Vector3(999, 999, 999), Scorex3Coupon.transform.rotation);
                                // The coupon is parented under the spawn location and then moved
                                // onto it.
                                coup.transform.SetParent(shipSpawnLocation);
                                coup.transform.position = shipSpawnLocation.position;
                            }
                            else
                            {
                                UserData.current.ScoreX2++;
                                unlockMessage.Show("Score Multiplier Added!", "Score x2");

                                GameObject coup = Instantiate(Scorex2Coupon, new Vector3(999, 999, 999), Scorex2Coupon.transform.rotation);
                                coup.transform.SetParent(shipSpawnLocation);
                                coup.transform.position = shipSpawnLocation.position;
                            }
                        }
                        else
                        {
                            //Spawn the new asset

                            int id = Random.Range(0, availableUnlocks.Count);
                            // Unlocked before the list is rebuilt, so the drawn ship no longer
                            // counts as a candidate.
                            unlockLibrary.UnlockShip(availableUnlocks[id].Name);

                            newShip = Instantiate(availableUnlocks[id], new Vector3(999, 999, 999), Quaternion.identity);

                            newShip.transform.SetParent(shipSpawnLocation);
                            // Stores the new ship's name as the suggested ship in user data.
                            UserData.current.SuggestedShip = newShip.Name;
                            newShip.transform.position = shipSpawnLocation.position;


                            // If that was the last ship, nothingToUnlock becomes true and later clicks
                            // are blocked.
                            GenerateListOfUnlocks();
                            unlockMessage.Show("New Boat Unlocked!", newShip.Name);


                        }
                        // One save covers either reward path.
                        UserData.current.Save();


                        ParticleSystem effect = Instantiate(smokeEffect, shipSpawnLocation.position, smokeEffect.transform.rotation);
                        // The smoke instance is destroyed after its main duration.
                        Destroy(effect.gameObject, effect.main.duration);

                        // No branch handles Unboxed, so further clicks do nothing in this scene.
                        dockAnimationState = DockAnimationState.Unboxed;

                        unlockSFX.Play();
                    }
                }
            
            

        }
    }
    /// <summary>
    /// Plays the door sound; nothing in this class calls it.
    /// </summary>
    public void PlayDoorOpenSFX()
    {
        openDoorSFX.Play();
    }
}
