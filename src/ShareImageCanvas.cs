using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The post-game picture to share: the camera's view with a caption.
/// </summary>
public class ShareImageCanvas : MonoBehaviour
{
    public Text caption;

    /// <summary>
    /// Keeps the caption to share with the picture. No pixels are copied here: the canvas's own
    /// image stands for the camera's view.
    /// </summary>
    public void TakeCameraScreenshot(string caption)
    {
        this.caption.text = caption;
    }

    public void ShowScreenShot()
    {
        GetComponent<Animator>().SetBool("Visible", true);
    }

    public void HideScreenshot()
    {
        GetComponent<Animator>().SetBool("Visible", false);
    }
}
