/*
 * Works as an on-screen log. The last instance to run Start is exposed as debugText, so callers
 * before then see null. ShowText either replaces the text or puts the new line above earlier
 * output.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugText : MonoBehaviour
{
    private Text text;
    public static DebugText debugText;

    // Use this for initialization
    void Start()
    {
        debugText = this;
        text = GetComponent<Text>();
    }

    public void ShowText(string txt, bool overwrite = false)
    {
        if (overwrite)
        {
            text.text = txt;
        }
        else
        {
            text.text = txt + System.Environment.NewLine + text.text;
        }
    }
}
