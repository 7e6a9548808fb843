using UnityEngine;

/// <summary>
/// The run's score keeper, carried-over currency and ship. The ship is the one suggested in the
/// user data (chosen in the hangar or won at the dock), spawned as this object's child.
/// </summary>
public class Player : ScoreKeeper
{
    public static Player player;
    public static event PointHandler OnCOCurrencyUpdated;// whenever the carried-over currency changes

    public PlayerState playerState;
    public Ship ship;

    private Health health;

    /// <summary>
    /// Reads and writes the saved profile, so every change is stored at once.
    /// </summary>
    public int CarryOverCurrency
    {
        get { return UserData.current.CarryOverCurrency; }
        set
        {
            UserData.current.CarryOverCurrency = value;
            UserData.current.Save();
            if (OnCOCurrencyUpdated != null) // if there are listeners
                OnCOCurrencyUpdated(value); // send notification
        }
    }

    public bool Alive { get { return health.Alive; } }

    // Hides ScoreKeeper's Awake, so ScoreKeeper.current is not set for the player.
    void Awake()
    {
        player = this;

        // Unknown names fall back to the Row Boat inside GetShipByName.
        Ship shipPrefab = GameObject.Find("UserInformation").GetComponent<UnlockLibrary>().GetShipByName(UserData.current.SuggestedShip);
        ship = Instantiate(shipPrefab, transform.position, transform.rotation);
        ship.transform.SetParent(transform);
        health = ship.GetComponent<Health>();

        HighScore = UserData.current.HighScore;

        // Enemy.OnDeath is static; OnDestroy clears it so a reloaded scene does not score into
        // this player.
        Enemy.OnDeath += AddScore;
    }

    /// <summary>
    /// Starts a run: score back to zero and the saved high score. The multiplier is kept, since
    /// a coupon is spent before the run starts.
    /// </summary>
    public void Reset()
    {
        Score = 0;
        HighScore = UserData.current.HighScore;
    }

    public void AddCarryOverCurrency(int amount)
    {
        CarryOverCurrency += amount;
    }

    private void OnDestroy()
    {
        Enemy.ClearEvents();
    }
}
