/*
 * Keeps a toggle in step with the saved mute setting and passes the player's changes back to
 * UserData.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mute : MonoBehaviour {

	public Toggle toggle;

    UserData userData;

    // Use this for initialization
    void Start () {
        userData = UserData.current;
        toggle.isOn = userData.Muted;
    }

    public void SetMute(bool state)
    {
        userData.SetMuteState(state, true);
    }
}
