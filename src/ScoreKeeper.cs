using UnityEngine;
using UnityEngine.UI;

public class ScoreKeeper : MonoBehaviour
{
    public delegate void PointHandler(int amount);
    public static event PointHandler OnScoreUpdated;// whenever the score gets updated
    public static event PointHandler OnHighScoreUpdate;// whenever the highscore gets updated
    public static ScoreKeeper current;// the instance of this class

    private int _highscore; // backer for the highscore value
    public int HighScore
    {
        get { return _highscore; }
        set
        {
            _highscore = value;
            if (OnHighScoreUpdate != null) // if there are listeners
                OnHighScoreUpdate(value); // send notification 
        }
    }

    private int score; // the current amount of score  
    public int Score
    {
        get { return score; }
        // Listeners get the new total even when unchanged; HighScore is never updated here.
        set
        {
            score = value;
            if (OnScoreUpdated != null) // if there are listeners
                OnScoreUpdated(value); // send notification 
        }
    }

    public int ScoreMultiplier = 1;

    private void Awake()
    {
        // The last ScoreKeeper to wake becomes the shared instance.
        current = this;
    }

    public void AddScore(int amount)
    {
        // Only gains are scaled by ScoreMultiplier; losses count at face value, e.g. 10 at x3 adds
        // 30, -10 subtracts 10.
        if (amount >= 0)
            Score += amount * ScoreMultiplier;
        else
            Score += amount;
    }
}
