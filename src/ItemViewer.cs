/*
 * Builds a horizontally scrolling carousel of ship prefabs. Start instantiates each prefab under
 * the container, marks it available through the unlock library, wraps it in an ItemViewerEntry and
 * lays the entries out side by side. Dragging with the mouse in the editor, or with the first
 * touch elsewhere, slides the container within the row, and the entry at the origin becomes
 * focused. Focusing enlarges that entry, reruns the layout because its width changed, and raises
 * the static OnNewSelection event with its GameObject. Every entry spins continuously around the
 * vertical axis.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemViewer : MonoBehaviour
{
    public GameObject[] saleItemsPrefabs;
    public Transform container;
    public UnlockLibrary unlockLibrary;

    public delegate void ItemViewerSelectionHandler(GameObject selectedItem);
    /// <summary>
    /// Being static, subscribers outlive any one viewer instance until ClearEvents drops them all.
    /// </summary>
    public static event ItemViewerSelectionHandler OnNewSelection;

    public float rotateSpeed;
    public float margin;

    private ItemViewerEntry focusedEntry;
    private List<ItemViewerEntry> entries;
    private GameObject activeSaleItem;

    private Ship selectedShip;

    private Vector3 currentPosition;
    private Vector3 lastPosition;
    private Vector3 deltaPosition;

    private float totalWidth;

    void Start()
    {
        entries = new List<ItemViewerEntry>();

        foreach (var x in saleItemsPrefabs)
        {
            var item = Instantiate(x, container.position, x.transform.rotation);
            item.transform.SetParent(container, false);
            // Each prefab needs a Ship component; otherwise ship is null and reading its Name
            // throws.
            var ship = item.GetComponent<Ship>();
            // Only unlocked ships are changed here; the others keep whatever availability the
            // prefab carries.
            if (unlockLibrary.IsAvailable(ship.Name))
            {
                ship.availability = ShipAvailability.Available;
            }
            item.layer = LayerMask.NameToLayer("Viewer");
            var entry = new ItemViewerEntry();
            entry.Initialize(item);
            entries.Add(entry);
        }

        // Layout must run before Goto, which reads the focused entry's position to place the
        // container.
        ResetSpacing(margin);
        Goto(0);
    }

    /// <summary>
    /// Puts each entry's centre at the summed widths and margins of all earlier entries plus half
    /// its own width. For widths 2 and 4 with margin 1, the centres land at 1 and 2+1+2 = 5, and
    /// totalWidth becomes 3 + 5 = 8. The inner loop recomputes the prefix sum for each entry, so
    /// cost grows with the square of the entry count.
    /// </summary>
    public void ResetSpacing(float margin)
    {
        var pos = 0f;
        for (int i = 0; i < entries.Count; i++)
        {
            pos = 0f;
            for (int j = 0; j < i; j++)
            {
                pos += entries[j].width + margin;
            }
            entries[i].item.transform.position = container.position + new Vector3(pos + entries[i].width / 2, 0, 0);
        }

        pos = 0;
        for (int i = 0; i < entries.Count; i++)
        {
            pos += entries[i].width + margin;
        }
        // totalWidth includes a trailing margin and serves as the leftmost allowed container
        // offset.
        totalWidth = pos;
    }

    void Update()
    {
        if (Application.isEditor)
        {
            currentPosition = Input.mousePosition;
            // lastPosition starts at zero, so the first frame's delta is the whole mouse position.
            deltaPosition = currentPosition - lastPosition;
            lastPosition = currentPosition;

            if (Input.GetMouseButton(0) && !EventSystem.current.IsPointerOverGameObject())
            {
                // Dividing by 20 converts pixels of drag into world units of slide.
                container.position += new Vector3(deltaPosition.x / 20, 0, 0);
                // These clamps keep the container's local x within [-totalWidth, 0], so the row
                // cannot scroll past either end.
                if (container.localPosition.x > 0)
                {
                    container.localPosition = new Vector3(0, container.localPosition.y, container.localPosition.z);
                }
                if (container.localPosition.x < -totalWidth)
                {
                    container.localPosition = new Vector3(-totalWidth, container.localPosition.y, container.localPosition.z);
                }

                var posX = container.localPosition.x;
                for (int i = 0; i < entries.Count; i++)
                {
                    // Picks the first entry, in list order, whose centre is at or beyond the
                    // mirrored container offset. With centres 1 and 5 and the container at -3,
                    // entry 0 fails (-3 < -1) and entry 1 passes, so entry 1 gains focus.
                    if (posX >= -entries[i].item.transform.localPosition.x && posX <= 0)
                    {
                        if (entries[i] == focusedEntry)
                        {
                            break;
                        }
                        ChangeFocus(i);
                        // Focus doubles the entry's scale and so changes its width, which is why
                        // spacing is recomputed.
                        ResetSpacing(margin);
                        break;
                    }
                }
            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved && !EventSystem.current.IsPointerOverGameObject(0))
                {
                    container.position += new Vector3(Input.GetTouch(0).deltaPosition.x / 20, 0, 0);
                    if (container.localPosition.x > 0)
                    {
                        container.localPosition = new Vector3(0, container.localPosition.y, container.localPosition.z);
                    }
                    if (container.localPosition.x < -totalWidth)
                    {
                        container.localPosition = new Vector3(-totalWidth, container.localPosition.y, container.localPosition.z);
                    }
                }

            }

            // Unlike the editor branch, focus is re-evaluated every frame, not only while a drag
            // is in progress.
            var posX = container.localPosition.x;
            for (int i = 0; i < entries.Count; i++)
            {
                if (posX >= -entries[i].item.transform.localPosition.x && posX <= 0)
                {
                    if (entries[i] == focusedEntry)
                    {
                        break;
                    }
                    ChangeFocus(i);
                    ResetSpacing(margin);
                    break;
                }
            }

        }

        
        for (int i = 0; i < entries.Count; i++)
        {
            entries[i].item.transform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
        }

    }



    public void Goto(int index)
    {
        ChangeFocus(index);
        // Entry positions are positive and the clamp keeps the container at zero or less, so the
        // container moves left by the entry's position to bring it to the origin.
        container.localPosition = new Vector3(-focusedEntry.item.transform.localPosition.x, container.localPosition.y, container.localPosition.z);
    }

    private void ChangeFocus(int index)
    {
        if (focusedEntry != null)
        {
            focusedEntry.Focused = false;
        }
        // An index outside the list throws; the previous entry is unfocused first, so only one
        // entry is enlarged at a time.
        focusedEntry = entries[index];
        focusedEntry.Focused = true;
        if (OnNewSelection != null) OnNewSelection(focusedEntry.item);
    }

    public GameObject GetSelected()
    {
        // Before Start has focused an entry, focusedEntry is null and this call throws.
        return focusedEntry.item;
    }

    public static void ClearEvents()
    {
        OnNewSelection = null;
    }
}
