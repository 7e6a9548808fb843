/*
 * Shows an integer counter in a Text label, shown and hidden through the Animator's Visible flag.
 * Set stores the new amount and, when showing the change, reports the difference on one floating
 * change box: the first is instantiated under ScoreChangeTextContainer and remembered, and later
 * calls reuse it until it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPointCouter : MonoBehaviour {

    public RectTransform Container;
    public Text Label;
    public Animator Anim;
    public bool animateIncrease;
    public RectTransform ScoreChangeTextContainer;
    public ScoreChangeTextBox scoreChangeText;
    private ScoreChangeTextBox lastTextBox;

    public int amount;
    public void Show()
    {
        Anim.SetBool("Visible", true);
    }

    public void Hide()
    {
        Anim.SetBool("Visible", false);
    }

	public void Set(int newAmount, bool showChange = true)
    {
        if (showChange)
        {
            // While an earlier change box still exists, it is reused and adds this difference.
            if (lastTextBox)
            {
                lastTextBox.ModifyAndReset(newAmount - amount);

            }
            // Instantiate the change 
            else if (ScoreChangeTextContainer)
            {
                ScoreChangeTextBox newTextBox = Instantiate(scoreChangeText);
                newTextBox.transform.SetParent(ScoreChangeTextContainer, false);
                // Example: amount 40 set to 55 starts the box with 15.
                newTextBox.Init(newAmount - amount);
                lastTextBox = newTextBox;

            }
            amount = newAmount;
            Label.text = amount.ToString();

            // Fires on any shown change, decreases included, when animateIncrease is set.
            if (Anim && animateIncrease)
                Anim.SetTrigger("ScoreIncreased");
        }
        else
        {
            amount = newAmount;
            Label.text = amount.ToString();
        }

    }
}
