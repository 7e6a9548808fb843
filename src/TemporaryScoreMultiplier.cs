using UnityEngine;

public class TemporaryScoreMultiplier : Item
{
    public float duration;
    public int multiplier;
    public Ship ship;
    //i have assumed its not over time, just added and removed wen effect drops off, also no additive combos

    float timer;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		// The timer runs only while the player is Active, so pauses extend the effect.
		if(ship != null && Player.player.playerState == PlayerState.Active)
        {
            timer += Time.deltaTime;
            if (timer > duration)
            {
                Player.player.ScoreMultiplier -= multiplier;
                // Removes only this component, not the ship.
                Destroy(this);
            }
        }
	}

    /// <summary>
    /// Puts a fresh copy on the ship and raises the multiplier at once; the copy takes off the same
    /// amount when it expires. Example: 1 plus 2 gives 3, back to 1.
    /// </summary>
    public override void AddTo(Ship ship)
    {
        TemporaryScoreMultiplier newTSM = ship.gameObject.AddComponent<TemporaryScoreMultiplier>();
        newTSM.duration = duration;
        newTSM.multiplier = multiplier;
        newTSM.ship = ship;
        Player.player.ScoreMultiplier += multiplier;
    }
}
