/*
 * Sizes a current bar and a projected bar as fractions of the bar's starting width.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatMeter : MonoBehaviour
{

    public Image Current;
    public Image Projected;

    Vector2 maxSize;

    private void Awake()
    {
        // The starting width becomes the full-bar width. For example, with a width of 200, a value
        // of 0.25 gives 50.
        maxSize = Current.rectTransform.sizeDelta;
        // Reset needs maxSize already stored for the height it keeps, so this order matters.
        Reset();
    }

    public void LoadStats(float percentage)
    {
        print(percentage);
        Current.rectTransform.sizeDelta = new Vector2(maxSize.x * percentage, maxSize.y);
    }

    public void UpdateStats(float newPercentage)
    {
        Current.rectTransform.sizeDelta = new Vector2(maxSize.x * newPercentage, maxSize.y);
    }

    public void ShowProjected(float percentage)
    {
        Projected.rectTransform.sizeDelta = new Vector2(maxSize.x * percentage, maxSize.y);
    }

    public void Reset()
    {
        Current.rectTransform.sizeDelta = new Vector2(0, maxSize.y);
        Projected.rectTransform.sizeDelta = new Vector2(0, maxSize.y);
    }
}
