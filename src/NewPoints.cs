/*
 * Places a "+value" label on the canvas at the screen position of a world object and can destroy
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewPoints : MonoBehaviour
{

    public void Init(Transform target, Canvas canvas, int value)
    {
        // Passing false keeps the prefab's local layout instead of keeping its world position.
        transform.SetParent(canvas.transform, false);

        Vector3 screenPos = Camera.main.WorldToScreenPoint(target.position);
        transform.position = screenPos;

        GetComponent<Text>().text = "+" + value;
    }

    public void DestoryMe()
    {
        Destroy(this.gameObject);
    }
}
