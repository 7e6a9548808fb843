/*
 * Displays a signed score change in add or subtract colour, holds it opaque, then fades and
 * destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreChangeTextBox : MonoBehaviour {

    public Color AddScoreColor;
    public Color SubtractScoreColor;

    public float duration;
    public float opaqueDuration;

    Text text;
    CanvasGroup canvasGroup;
    float timer;

    int amount;

    private void Awake()
    {
        text = GetComponent<Text>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void Init(int newAmount)
    {
        timer = 0;
        amount = newAmount;
        // Zero counts as added: Init(0) shows "+0" in AddScoreColor.
        if (amount >= 0)
        {
            text.color = AddScoreColor;
        }
        else
        {
            text.color = SubtractScoreColor;
        }
        SetText();
    }

    void SetText()
    {
        text.text = amount >= 0 ?  "+" : "-";
        // The sign comes from the line above and the absolute value is appended, so -7 shows as
        // "-7", not "--7".
        text.text += Mathf.Abs(amount);
    }

    internal void ModifyAndReset(int newAmount)
    {
        // The change is added to what is shown: showing +5 and then passing 3 displays +8.
        Init(amount + newAmount);
    }

    void Update () {
        timer += Time.deltaTime;
        if(timer > opaqueDuration)
        {
            // The fade runs from opaqueDuration to duration. With opaqueDuration 1 and duration 3,
            // timer 2 gives alpha 0.5.
            canvasGroup.alpha = Mathf.Lerp(1, 0, (timer - opaqueDuration) / (duration - opaqueDuration)) ;
            if (timer >= duration)
            {
                Destroy(gameObject);
            }
        }
    }
}
