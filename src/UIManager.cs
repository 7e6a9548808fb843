/*
 * Acts as the game's interface hub: Awake stores the instance in the static current field so other
 * code can reach it, and its methods drive Animators on the title, background wash and counters
 * and switch navigation buttons through NavButtonController. The two splash coroutines play timed
 * intro sequences and hold OpeningPlaying true while they run, so callers can check whether an
 * intro is still in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; the last instance to wake replaces it, and it is null until one has woken.
    /// </summary>
    public static UIManager current;

    public NavButtonController navButtonController;

    public UIPointCouter HighScore;
    public UIPointCouter Score;
    public UIPointCouter Currency;
    public UIPointCouter CarryOverCurrency;
    public Image backgroundWash;

    public RectTransform title;
    public RectTransform buyNewShipsWindow;
    public RectTransform optionalAdWindow;
    public RectTransform gameLogo;
    public RectTransform ControlImages;
    public bool OpeningPlaying;

    /// <summary>
    /// Passes Change, Play, Share and Unlock as exclusions to EnableAllButtonsExcept;
    /// OpenPostGameWindows passes an empty array instead.
    /// </summary>
    public void HidePostGameWindows()
    {
        navButtonController.EnableAllButtonsExcept(new NavButton[] { NavButton.Change, NavButton.Play, NavButton.Share, NavButton.Unlock });
    }

    internal void HideTitle()
    {
        title.GetComponent<Animator>().Play("titleMoveOut");
    }


    // Use this for initialization
    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Must run through StartCoroutine for the waits to apply; the sequence takes 3.3 seconds (0.8
    /// + 1 + 1.5) before the high score appears and OpeningPlaying clears.
    /// </summary>
    public System.Collections.IEnumerator OpenSplash()
    {
        OpeningPlaying = true;

        backgroundWash.GetComponent<Animator>().Play("DefaultOn");
        yield return new WaitForSeconds(0.8f);
        title.GetComponent<Animator>().Play("titleMoveIn");
        yield return new WaitForSeconds(1f);
        backgroundWash.GetComponent<Animator>().Play("bgWashOut");
        yield return new WaitForSeconds(1.5f);
        HiScoreVisibility(true);
        OpeningPlaying = false;
    }

    public System.Collections.IEnumerator OpenTutorialSplash()
    {
        OpeningPlaying = true;

        backgroundWash.GetComponent<Animator>().Play("DefaultOn");
        yield return new WaitForSeconds(0.8f);
        title.GetComponent<Animator>().Play("titleMoveIn");
        yield return new WaitForSeconds(0.5f);
        HideTitle();
        backgroundWash.GetComponent<Animator>().Play("bgWashOut");
        OpeningPlaying = false;
    }

    public void ControlButtonVisible(bool state)
    {
        ControlImages.GetComponent<Animator>().SetBool("Visible", state);
    }
    public void OpenPostGameWindows()
    {
        navButtonController.EnableAllButtonsExcept(new NavButton[0]);
    }

    public void ScoreVisibility(bool visible)
    {
        if (visible)
            Score.Show();
        else
            Score.Hide();
    }

    public void HiScoreVisibility(bool visible)
    {
        if (visible)
            HighScore.Show();
        else HighScore.Hide();
    }

    public void CurrencyVisibility(bool visible)
    {
        if (visible)
            CarryOverCurrency.Show();
        else
            CarryOverCurrency.Hide();
    }
}
