/*
 * Wraps one viewer item and tracks its focus. Setting Focused rescales the item to 2 or 1 and
 * refreshes width from the first child MeshRenderer's world-space bounds.
 */
using UnityEngine;

public class ItemViewerEntry {

    public float width;
    public GameObject item;
    bool focused;

    public bool Focused
    {
        get
        {
            return focused;
        }
        set
        {
            focused = value;
            if (focused)
            {
                item.transform.localScale = new Vector3(2f, 2f, 2f);
            }
            else
            {
                item.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            width = item.GetComponentInChildren<MeshRenderer>().bounds.size.x;
        }
    }

    public void Initialize(GameObject item)
    {
        this.item = item;
        // Must follow the item assignment, because the setter reads item to measure the width.
        Focused = false;
    }
}
