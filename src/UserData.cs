/*
 * Player profile kept in PlayerPrefs and reached through the lazily loaded static current
 * instance. The first read of current calls Load, which rebuilds every field from its key, or
 * calls GenerateNewUser to create and save defaults when no SuggestedShip key exists. Save writes
 * each field back under the same key, storing dates and bools as text and joining Unlocks with
 * '%'. UnlockShip saves by itself; other changes need an explicit Save.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UserData
{
    #region current instance
    /// <summary>
    /// Stays null until the current getter first runs Load.
    /// </summary>
    static UserData _current;
    public static UserData current
    {
        get
        {
            if (_current == null)
                Load();

            return _current;
        }
    }
    #endregion

    #region stuff to save
    public string SuggestedShip;
    public int HighScore;
    public int CarryOverCurrency;
    public int NumberOfPlays;
    public float TimePlaying;
    public DateTime NextAd;
    public DateTime NextGift;
    public bool TutorialComplete;
    /// <summary>
    /// Ship names must not contain '%', the separator Save uses when joining them.
    /// </summary>
    public List<string> Unlocks;
    public int ScoreX2;
    public int ScoreX3;
    public bool Muted;

    public int MinigamePlays;

    public int GoldStoredStat;
    public int DebrisDestroyedStat;
    public int EnemiesDestroyedStat;
    public int MinigamesPlayedStat;
    #endregion

    /// <summary>
    /// Negative once NextAd has passed, e.g. NextAd five minutes ago gives minus five minutes.
    /// </summary>
    public static TimeSpan TimeUntilNextAd
    {
        get
        {
            return current.NextAd - DateTime.Now;
        }

    }

    public static TimeSpan TimeUntilNextGift
    {
        get
        {
            return current.NextGift - DateTime.Now;
        }
    }

    /// <summary>
    /// Ad and gift times start at now, so both TimeUntil properties begin at zero or below; saving
    /// at once makes Load find SuggestedShip next launch.
    /// </summary>
    public static void GenerateNewUser()
    {
        _current = new UserData();
        _current.SuggestedShip = "Row Boat";
        _current.HighScore = 0;
        _current.CarryOverCurrency = 0;
        _current.NumberOfPlays = 0;
        _current.TimePlaying = 0;
        _current.NextAd = DateTime.Now;
        _current.NextGift = DateTime.Now;
        _current.ScoreX2 = 0;
        _current.ScoreX3 = 0;
        _current.TutorialComplete = true;
        _current.Unlocks = new List<string>();
        _current.Muted = false;
        _current.Unlocks.Add("Row Boat");
        _current.MinigamePlays = 0;
        _current.GoldStoredStat = 0;
        _current.DebrisDestroyedStat = 0;
        _current.EnemiesDestroyedStat = 0;
        _current.MinigamesPlayedStat = 0;
        // Reading current here doesn't reload, because _current is already assigned.
        foreach (string item in current.Unlocks)
            Debug.Log(item);
        _current.Save();
    }

    /// <summary>
    /// Acts on the shared current profile, not on this instance; saves only when asked.
    /// </summary>
    public void SetMuteState(bool state, bool save = false)
    {
        current.Muted = state;
        if (current.Muted)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }

        if(save)
            current.Save();
    }

    /// <summary>
    /// Only SuggestedShip decides whether a save exists; a missing int key reads as 0, while a
    /// missing date or bool string makes Parse throw.
    /// </summary>
    public static void Load()
    {
        if (PlayerPrefs.HasKey("SuggestedShip"))
        {
            _current = new UserData();
            _current.SuggestedShip = PlayerPrefs.GetString("SuggestedShip");
            _current.HighScore = PlayerPrefs.GetInt("HighScore");
            _current.CarryOverCurrency = PlayerPrefs.GetInt("CarryOverCurrency");
            _current.NumberOfPlays = PlayerPrefs.GetInt("NumberOfPlays");
            _current.TimePlaying = PlayerPrefs.GetFloat("TimePlaying");
            _current.NextAd = DateTime.Parse(PlayerPrefs.GetString("NextAd"));
            _current.NextGift = DateTime.Parse(PlayerPrefs.GetString("NextGift"));
            _current.TutorialComplete = Boolean.Parse(PlayerPrefs.GetString("TutorialComplete"));
            _current.ScoreX2 = PlayerPrefs.GetInt("ScoreX2");
            _current.ScoreX3 = PlayerPrefs.GetInt("ScoreX3");
            _current.Muted = Boolean.Parse(PlayerPrefs.GetString("Muted"));
            // Applies the mute flag to the listener without saving; current already returns
            // _current here.
            _current.SetMuteState(_current.Muted);
            _current.MinigamePlays = PlayerPrefs.GetInt("MinigamePlays");
            _current.GoldStoredStat = PlayerPrefs.GetInt("GoldStoredStat");
            _current.DebrisDestroyedStat = PlayerPrefs.GetInt("DebrisDestroyedStat");
            _current.EnemiesDestroyedStat = PlayerPrefs.GetInt("EnemiesDestroyedStat");
            _current.MinigamesPlayedStat = PlayerPrefs.GetInt("MinigamesPlayedStat");

            // An empty stored string still yields one empty entry, while "A%B" yields A and B.
            string rawUnlocked = PlayerPrefs.GetString("Unlocks");
            string[] seperatedUnlocks = rawUnlocked.Split('%');
            _current.Unlocks = new List<string>();
            for (int i = 0; i < seperatedUnlocks.Length; i++)
            {
                _current.Unlocks.Add(seperatedUnlocks[i]);
            }
        }
        else
        {
            GenerateNewUser();
        }
    }

    public void Save()
    {
        PlayerPrefs.SetString("SuggestedShip", SuggestedShip);
        PlayerPrefs.SetInt("HighScore", HighScore);
        PlayerPrefs.SetInt("CarryOverCurrency", CarryOverCurrency);
        PlayerPrefs.SetInt("NumberOfPlays", NumberOfPlays);
        PlayerPrefs.SetFloat("TimePlaying", TimePlaying);
        PlayerPrefs.SetString("NextAd", NextAd.ToString());
        PlayerPrefs.SetString("NextGift", NextGift.ToString());
        PlayerPrefs.SetString("TutorialComplete", TutorialComplete.ToString());
        PlayerPrefs.SetInt("ScoreX2", ScoreX2);
        PlayerPrefs.SetInt("ScoreX3", ScoreX3);
        PlayerPrefs.SetString("Muted", Muted.ToString());
        PlayerPrefs.SetInt("MinigamePlays", MinigamePlays);
        PlayerPrefs.SetInt("GoldStoredStat", GoldStoredStat);
        PlayerPrefs.SetInt("DebrisDestroyedStat", DebrisDestroyedStat);
        PlayerPrefs.SetInt("EnemiesDestroyedStat", EnemiesDestroyedStat);
        PlayerPrefs.SetInt("MinigamesPlayedStat", MinigamesPlayedStat);

        // Puts '%' only between entries, e.g. [A, B] becomes "A%B".
        string rawUnlocked = string.Empty;
        for (int i = 0; i < Unlocks.Count; i++)
        {
            rawUnlocked += Unlocks[i];
            if (i < Unlocks.Count-1)
            {
                rawUnlocked += "%";
            }
        }
        PlayerPrefs.SetString("Unlocks", rawUnlocked);
    }

    /// <summary>
    /// Leaves the balance untouched and returns false when it is short; it never saves, so callers
    /// must call Save.
    /// </summary>
    public bool SpendCarryOverCurrency(int amount)
    {
        if (CarryOverCurrency >= amount)
        {
            CarryOverCurrency -= amount;
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Appends without checking for duplicates, then saves immediately.
    /// </summary>
    public void UnlockShip(string name)
    {
        Unlocks.Add(name);
        Save();
    }

    /// <summary>
    /// Debug summary; every unlock, including the last, is followed by ", ".
    /// </summary>
    public override string ToString()
    {
        string result = string.Empty;
        result += "Suggestd Ship: " + SuggestedShip;
        result += Environment.NewLine;
        result += "HighScore: " + HighScore;
        result += Environment.NewLine;
        result += "Carry Over Currency: " + CarryOverCurrency;
        result += Environment.NewLine;
        result += "Number of Plays: " + NumberOfPlays;
        result += Environment.NewLine;
        result += "Total Time Playing: " + TimePlaying;
        result += Environment.NewLine;
        result += "Next Ad at: " + NextAd;
        result += Environment.NewLine;
        result += "Next Gift at: " + NextGift;
        result += Environment.NewLine;
        result += "Tutorial Complete: " + TutorialComplete;
        result += Environment.NewLine;
        result += "Unlocks: ";
        for (int i = 0; i < Unlocks.Count; i++)
        {
            result += Unlocks[i] + ", ";
        }
        return result;
    }
}
