/*
 * Runs the ship selection screen: it lays out one preview per ship prefab along the x axis, lets
 * the player drag the main camera sideways, and eases it onto the nearest preview on release. Each
 * frame of a drag recomputes the snap target, which sets selectedIndex, the name label and which
 * of the Select, Purchase or Locked buttons is shown. SelectShip and PurchaseShip then act on that
 * index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShipSelector : MonoBehaviour
{
    public ShipSelection selectionPrefab;
    public float xSpacing;
    public float dragDampener; //Less == more.
    public float cameraXOffset;

    public Text ShipNameLabel;
    public Button SelectButton, PurchaseButton, LockedButton;

    public Text PurchaseAmountText;

    public AudioSource NextSFX, PreviousSFX;

    private List<ShipSelection> selections;

    private UnlockLibrary library;

    private int selectedIndex;
    private bool dragging;
    /// <summary>
    /// Pointer x from the previous frame and this frame, and the dampened difference the camera
    /// moves by.
    /// </summary>
    private float lastXInput, nextXInput, deltaXInput;

    /// <summary>
    /// Camera position clamped to the nearest preview; SnapTo reads this field to pick
    /// selectedIndex.
    /// </summary>
    private Vector3 snapToLocation;

    // Start is called before the first frame update
    void Start()
    {
        // SnapTo below indexes selections, so it relies on GenerateSelection having run here.
        library = GameObject.Find("UserInformation").GetComponent<UnlockLibrary>();
        if (library)
        {
            GenerateSelection();
        }
        snapToLocation = GetSnapLocation();
        SnapTo(snapToLocation);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Touches over UI buttons are ignored so a tap on Select or Purchase does not also drag;
        // a drag already under way goes on, so its release still snaps.
        if (!dragging && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        // When a touch and the mouse are both present, the touch wins.
        if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            if (Input.touchCount > 0)
            {
                nextXInput = Input.touches[0].position.x;
            }
            else if (Input.GetMouseButton(0))
            {
                nextXInput = Input.mousePosition.x;
            }
            
            // On the first frame of a drag the delta is zero so the camera does not jump, and
            // StopAllCoroutines halts any snap still easing.
            if (!dragging)
            {
                deltaXInput = 0f;
                lastXInput = nextXInput;
                StopAllCoroutines();
            }
            deltaXInput = nextXInput - lastXInput;
            // The camera moves against the pointer: with dragDampener 0.02, a 50 pixel swipe right
            // shifts it 1 unit left.
            deltaXInput *= dragDampener;

            lastXInput = nextXInput;
            
            dragging = true;
            snapToLocation = GetSnapLocation();
            SnapTo(snapToLocation);
        }
        else
        {
            // Only the frame of release starts the snap; the sound depends on whether the target
            // lies left or right of the camera.
            if (dragging)
            {
                StartCoroutine(SmoothMove(Camera.main.transform.position, snapToLocation, 0.3f));
                print(snapToLocation.x + " " + Camera.main.transform.position.x);
                if (snapToLocation.x < Camera.main.transform.position.x)
                {
                    //moving to the right
                    NextSFX.Play();

                }
                else
                {
                    //moving to the left
                    PreviousSFX.Play();
                }
            }
            dragging = false;
        }
        if (dragging)
        {
            Vector3 newCameraLocation = Camera.main.transform.position;
            newCameraLocation.x -= deltaXInput;
            Camera.main.transform.position = newCameraLocation;
        }
    }

    private void SnapTo(Vector3 snapLocation)
    {
        // Camera x maps straight to an index: with xSpacing 10, a snap x of 20 selects index 2.
        // Locked ships show ???? instead of a name.
        selectedIndex = Mathf.RoundToInt(snapToLocation.x / xSpacing);
        if (selections[selectedIndex].availability != ShipAvailability.Available)
        {
            ShipNameLabel.text = "????";
        }
        else
        {
            ShipNameLabel.text = selections[selectedIndex].ship.Name;
        }
        ChangeButton(selections[selectedIndex].availability);
    }

    private void ChangeButton(ShipAvailability availability)
    {
        switch (availability)
        {
            case ShipAvailability.Available:
                LockedButton.gameObject.SetActive(false);
                PurchaseButton.gameObject.SetActive(false);
                SelectButton.gameObject.SetActive(true);
                break;
            case ShipAvailability.CanPurchase:
                LockedButton.gameObject.SetActive(false);
                PurchaseButton.gameObject.SetActive(true);
                SelectButton.gameObject.SetActive(false);
                // Only purchasable ships show their cost; OnlyPurchase shows the locked button and
                // no buy option.
                PurchaseAmountText.text = selections[selectedIndex].ship.Cost.ToString();
                break;
            case ShipAvailability.OnlyPurchase:
                LockedButton.gameObject.SetActive(true);
                PurchaseButton.gameObject.SetActive(false);
                SelectButton.gameObject.SetActive(false);
                break;
        }
    }

    private Vector3 GetSnapLocation()
    {
        Vector3 camPosition = Camera.main.transform.position;
        // Rounds to the nearest multiple of xSpacing, then clamps between the first preview at 0
        // and the last at (count - 1) * xSpacing; with no ships both bounds are 0.
        camPosition.x = Round(camPosition.x, xSpacing);
        if(camPosition.x < 0f)
        {
            camPosition.x = 0f;
        }
        if(camPosition.x > Mathf.Max(selections.Count - 1, 0) * xSpacing)
        {
            camPosition.x = Mathf.Max(selections.Count - 1, 0) * xSpacing;
        }
        return camPosition;
    }

    private IEnumerator SmoothMove(Vector3 startpos, Vector3 endpos, float seconds)
    {
        float t = 0;
        while (t <= 1.0)
        {
            // t grows by this frame's share of seconds, so a 0.3 s move at 60 fps takes about 18
            // frames. The last pass overshoots 1, which SmoothStep clamps, so the camera lands
            // exactly on endpos.
            t += Time.deltaTime / seconds;
            Camera.main.transform.position = Vector3.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
            yield return new WaitForEndOfFrame();
        }
    }

    private float Round(float numToRound, float multiple)
    {
        if (multiple == 0)
        {
            return numToRound;
        }
        // C# % keeps the dividend's sign, so negatives never round up: -3 with multiple 5 gives 0.
        // For 13 the remainder 3 exceeds 2.5 and the result is 15. For 12 the result is 10, and an
        // exact half such as 12.5 also rounds down to 10.
        float remainder = numToRound % multiple;
        if (remainder == 0)
        {
            return numToRound;
        }
        if (remainder > multiple / 2f)
        {
            // round up if remainder > half multiple
            return numToRound + multiple - remainder;
        }
        else
        {
            return numToRound - remainder;
        }
    }
    
    private void GenerateSelection()
    {
        Dictionary<string, ShipAvailability> availabilityLibrary = library.Library;
        if (availabilityLibrary == null)
        {
            availabilityLibrary = library.GenerateUserLibrary(); //This should never happen, as the library class does this internally
        }
        selections = new List<ShipSelection>();
        for (int i = 0; i < library.ShipPrefabs.Length; i++)
        {
            ShipSelection selection = Instantiate(selectionPrefab);
            // Preview i sits at xSpacing * i plus cameraXOffset at depth 15, matching the camera x
            // of i * xSpacing that GetSnapLocation produces.
            selection.transform.position = new Vector3(xSpacing * i + cameraXOffset, 0f, 15f);

            // Availability is looked up by ship Name; a name missing from the dictionary makes the
            // indexer throw KeyNotFoundException.
            selection.Load(library.ShipPrefabs[i], availabilityLibrary[library.ShipPrefabs[i].Name]);
            selections.Add(selection);
        }
    }

    public void SelectShip()
    {
        if (selections[selectedIndex].availability == ShipAvailability.Available)
        {
            // The chosen ship is passed on by name through UserData before the Space scene loads;
            // a ship that is not Available does nothing.
            UserData.current.SuggestedShip = selections[selectedIndex].ship.Name;
            SceneManager.LoadScene("Space");
        }
    }

    public void PurchaseShip()
    {
        // Everything below runs only when the spend succeeds. Availability, buttons, colours and
        // label are updated directly instead of running SnapTo again.
        if (UserData.current.SpendCarryOverCurrency(selections[selectedIndex].ship.Cost))
        {
            library.UnlockShip(selections[selectedIndex].ship.Name);
            selections[selectedIndex].availability = ShipAvailability.Available;
            ChangeButton(selections[selectedIndex].availability);
            selections[selectedIndex].UnlockAvailability();
            ShipNameLabel.text = selections[selectedIndex].ship.Name;
        }
    }
}
