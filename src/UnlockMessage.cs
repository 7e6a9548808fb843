/*
 * Fills the title and reward texts, then plays the Animator's NewUnlock state.
 */
using UnityEngine;
using UnityEngine.UI;
public class UnlockMessage : MonoBehaviour {


    public Text Title;
    public Text Reward;

	public void Show(string message, string reward)
    {
        Title.text = message;
        Reward.text = reward;
        GetComponent<Animator>().Play("NewUnlock");
    }

}
