/*
 * Drives an animated UI banner. Configure fills in the title and secondary text, toggles the
 * secondary text and button container, and arms the banner. Show sets the Animator's "Visible"
 * flag only if the banner is armed, and it uses up that arming. A second Show without a new
 * Configure does nothing and returns false. Hide clears the flag whatever the state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Banner : MonoBehaviour
{
    public Text title;
    public Text secondaryText;
    public RectTransform buttonContainer;

    private Animator anim;
    private RectTransform rectTransform;
    private bool configured = false;

    // Use this for initialization
    void Awake()
    {
        anim = GetComponent<Animator>();
        rectTransform = GetComponent<RectTransform>();
        configured = false;
    }

    public bool Show()
    {
        if (configured) {
            anim.SetBool("Visible", true);
            configured = false;
            return true;
        }
        return false;
    }

    public void Configure(string title, bool secondaryTextGO, bool button, string secondaryText = "")
    {
        // Making it the first sibling draws this banner before, and so behind, its later siblings.
        rectTransform.SetAsFirstSibling();

        this.title.text = title;
        this.secondaryText.gameObject.SetActive(secondaryTextGO);
        this.buttonContainer.gameObject.SetActive(button);
        this.secondaryText.text = secondaryText;
        configured = true;
    }

    public void Hide()
    {
        anim.SetBool("Visible", false);
    }

	public void SetTitleText(string text) {
		if(title == null)
			return;
		
		title.text = text;
	}

	public void SetSecondaryText(string text) {
		if(secondaryText == null)
			return;
			
		secondaryText.text = text;
	}
}
