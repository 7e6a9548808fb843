/*
 * Shows score, high score and carry-over currency, and follows changes through Player's static
 * events.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfo : MonoBehaviour {
    public UIPointCouter Score;
    public UIPointCouter HighScore;
    public UIPointCouter CarryOverCurrency;

    // Use this for initialization
    void Awake () {
        // Subscribing in Awake catches updates raised before Start, and OnDestroy removes each
        // handler so the static events never call into a destroyed object.
        Player.OnScoreUpdated += UpdateScore;
        Player.OnHighScoreUpdate += UpdateHiScore;
        Player.OnCOCurrencyUpdated += UpdateCOCurrency;

        if(UserData.current != null)
        {
            UpdateCOCurrency(UserData.current.CarryOverCurrency);
        }
    }

    private void Start()
    {
        if (Player.player)
        {
            // Start seeds the counters with false as the second argument, whereas the event
            // handlers pass true.
            Score.Set(Player.player.Score, false);
            HighScore.Set(Player.player.HighScore, false);
            CarryOverCurrency.Set(Player.player.CarryOverCurrency, false);
        }
    }

    private void OnDestroy()
    {
        Player.OnScoreUpdated -= UpdateScore;
        Player.OnHighScoreUpdate -= UpdateHiScore;
        Player.OnCOCurrencyUpdated -= UpdateCOCurrency;
    }

    public void UpdateScore (int value) {
        Score.Set(value, true);
    }

    public void UpdateHiScore(int value) {
        HighScore.Set(value, true);
    }

    public void UpdateCOCurrency(int value) {
        CarryOverCurrency.Set(value, true);
    }
}
