/*
 * Turns an upward drag into a launch charge, shown as a bar that grows along one axis. Input is
 * ignored until AllowInput is set. A press records the start point, and the vertical distance
 * dragged plus any leftover charge becomes chargeAmount; after release the charge decays toward
 * zero. The bar shows the charge as a fraction of chargeNeeded, capped at 1, and ChargeComplete
 * reports whether that threshold has been reached.
 */
using UnityEngine;

public class LaunchCharge : MonoBehaviour
{

    public bool AllowInput;

    public ScaleDirection scaleDirection;
    public RectTransform scaledImage;

    private float maxHeight;
    private float maxWidth;
    private float lastPercent;
    private Animator anim;

    private float oldCharge;
    private bool charging;
    /// <summary>
    /// Screen.height is read once, in Awake, so later resolution changes are ignored.
    /// </summary>
    private float chargeNeeded;
    private Vector2 chargeStartPosition;
    private float chargeAmount;

    public bool ChargeComplete
    {
        get
        {
            // Example: on a 1000-pixel-tall screen chargeNeeded is 400, so dragging up 400 pixels
            // from zero completes the charge.
            return chargeAmount >= chargeNeeded;
        }
    }

    private void Awake()
    {
        chargeNeeded = Screen.height * .4f;
        maxHeight = scaledImage.sizeDelta.y;
        maxWidth = scaledImage.sizeDelta.x;
        // The bar starts empty; its authored size is the full-charge size.
        SetPercentSize(0);
        lastPercent = 0;
        anim = GetComponent<Animator>();
        AllowInput = false;
    }

    void Update()
    {
        if (!AllowInput)
        {
            return;
        }

        if (!charging)
        {
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
            {
                charging = true;
                if (Input.touchCount > 0)
                {
                    chargeStartPosition = Input.touches[0].position;
                }
                else if (Input.GetMouseButtonDown(0))
                {
                    chargeStartPosition = Input.mousePosition;
                }
            }
            else
            {
                // Each idle frame removes 2 × deltaTime of the current charge, about 4% per frame
                // at 50 fps; Max stops a long frame from driving it negative.
                chargeAmount = Mathf.Max(0, chargeAmount - chargeAmount * 2 * Time.deltaTime);
                // Storing the decayed value lets the next press continue from what remains rather
                // than from zero.
                oldCharge = chargeAmount;
            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                var finger = Input.touches[0];
                // Dragging below the start point reduces the charge but never below zero: with
                // oldCharge 100, a drag of -150 gives 0.
                chargeAmount = Mathf.Max(finger.position.y - chargeStartPosition.y + oldCharge, 0);
            }
            else if (Input.GetMouseButton(0))
            {
                chargeAmount = Mathf.Max(Input.mousePosition.y - chargeStartPosition.y + oldCharge, 0);
            }
            else
            {
                charging = false;
            }
        }

        // With chargeNeeded 400 and chargeAmount 300 the bar sits at 75%; any charge above 400
        // still shows 100%.
        SetPercentSize(Mathf.Min(chargeAmount / chargeNeeded, 1));
    }

    public void SetPercentSize(float percent)
    {
        lastPercent = percent;
        switch (scaleDirection)
        {
            case ScaleDirection.Verticle:
                scaledImage.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, maxHeight * percent);
                break;
            case ScaleDirection.Horizontal:
                scaledImage.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, maxWidth * percent);
                break;
        }
    }

    public float GetPercent()
    {
        return lastPercent;
    }

    internal void Reset()
    {
        chargeAmount = 0;
        SetPercentSize(0);
    }

    public void Visible(bool isVisible)
    {
        anim.SetBool("Visible", isVisible);
    }
}
