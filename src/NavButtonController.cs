using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls five fixed buttons by activating or deactivating their GameObjects.
/// </summary>
public class NavButtonController : MonoBehaviour {

    public Button Change;
    public Button Settings;
    public Button Play;
    public Button Share;
    public Button Unlock;// Not To be confused with the ship unlock button

    // Use this for initialization
    void Start () {
		
	}

    /// <summary>
    /// If you want to enable all buttons but diable the ones you pass in use this
    /// You can pass in any number of NavButtons
    /// </summary>
    /// <param name="disabledButtons"></param>
    public void EnableAllButtonsExcept(NavButton[] disabledButtons)
    {
        Change.gameObject.SetActive(true);
        Settings.gameObject.SetActive(true);
        Play.gameObject.SetActive(true);
        Share.gameObject.SetActive(true);
        Unlock.gameObject.SetActive(true);

        for (int i = 0; i < disabledButtons.Length; i++)
        {
            EnableButton(disabledButtons[i], false);
        }
    }

    /// <summary>
    /// DISABLES ALL BUTTONS
    /// Then use ENABLE BUTTON to re enable just the ones you want
    /// </summary>
    public void DisableAllButtons()
    {
        Change.gameObject.SetActive(false);
        Settings.gameObject.SetActive(false);
        Play.gameObject.SetActive(false);
        Share.gameObject.SetActive(false);
        Unlock.gameObject.SetActive(false);
    }

    /// <summary>
    /// Enables or disables a button based on the NavButton type passed in
    /// </summary>
    /// <param name="but"></param>
    /// <param name="enabled"></param>
    public void EnableButton(NavButton but, bool enabled)
    {
        switch (but)
        {
            case NavButton.Change:
                Change.gameObject.SetActive(enabled);
                break;
            case NavButton.Settings:
                Settings.gameObject.SetActive(enabled);
                break;
            case NavButton.Play:
                Play.gameObject.SetActive(enabled);
                break;
            case NavButton.Share:
                Share.gameObject.SetActive(enabled);
                break;
            case NavButton.Unlock:
                Unlock.gameObject.SetActive(enabled);
                break;
        }
    }
}
