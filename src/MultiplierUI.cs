/*
 * Lets the player spend stored x2 and x3 score multipliers. Start shows each saved count and
 * disables a button whose count is zero or below. Applyx2 and Applyx3 set the player's multiplier,
 * play the badge animation, spend one use, refresh the counter and hide both buttons. ShowButtons
 * later reveals only the buttons that still have uses left.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplierUI : MonoBehaviour {

    public RectTransform Multiplierx2;
    public RectTransform Multiplierx3;

    public Button Multiplierx2Button;
    public Button Multiplierx3Button;

    public Text Multiplierx2Counter;
    public Text Multiplierx3Counter;


    /// <summary>
    /// Cached in Start from the static Player.player, so Applyx2 and Applyx3 need Start to have run
    /// first.
    /// </summary>
    Player player;
    // Use this for initialization
    void Start () {
        player = Player.player;

        Multiplierx2Counter.text = UserData.current.ScoreX2.ToString();
        Multiplierx3Counter.text = UserData.current.ScoreX3.ToString();

        if (UserData.current.ScoreX2 <= 0)
        {
            Multiplierx2Button.enabled = false;
        }
        if (UserData.current.ScoreX3 <= 0)
        {
            Multiplierx3Button.enabled = false;
        }
    }

    public void Applyx2() {
        // This assigns rather than adds, so applying x3 after x2 leaves the multiplier at 3, not
        // 5.
        player.ScoreMultiplier = 2;
        Multiplierx2.GetComponent<Animator>().Play("MultiplierShow");
        UserData.current.ScoreX2--;
        Multiplierx2Counter.text = UserData.current.ScoreX2.ToString();
        HideButtons();
    }    
    public void Applyx3() {
        player.ScoreMultiplier = 3;
        Multiplierx3.GetComponent<Animator>().Play("MultiplierShow");
        UserData.current.ScoreX3--;
        Multiplierx3Counter.text = UserData.current.ScoreX3.ToString();
        HideButtons();
    }

    public void ShowButtons() {
        // A count of 0 leaves the button's Visible flag false, so a spent multiplier stays hidden.
        if (UserData.current.ScoreX2 > 0)
        {
            Multiplierx2Button.GetComponent<Animator>().SetBool("Visible", true);
        }
        if (UserData.current.ScoreX3 > 0)
        {
            Multiplierx3Button.GetComponent<Animator>().SetBool("Visible", true);
        }
    }
    public void HideButtons() {
        Multiplierx2Button.GetComponent<Animator>().SetBool("Visible", false);
        Multiplierx3Button.GetComponent<Animator>().SetBool("Visible", false);
    }

}
