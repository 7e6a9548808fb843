/*
 * Lets the player trade scoreCost points for one unit of carry-over currency. It plays the coin
 * animation and records the deposit in the StatTracker on the same GameObject.
 */
using UnityEngine;

public class ChestBank : MonoBehaviour
{
    private Collider hitbox;
    private Animator anim;
    public int scoreCost;
    
    private StatTracker statTracker;
    
    
    void Awake()
    {
        anim = GetComponent<Animator>();
        hitbox = GetComponent<Collider>();
        statTracker = GetComponent<StatTracker>();
    }

    public void StoreMoney()
    {
        // Nothing happens without a player or with too little score, and a score of exactly
        // scoreCost is enough.
        if (Player.player && Player.player.Score >= scoreCost) {
            anim.SetTrigger("AddCoin");
            Player.player.Score -= scoreCost;
            Player.player.CarryOverCurrency += 1;
            
            statTracker.RecordGoldStored();
        }
    }

    public void SetActivity(bool state)
    {
        hitbox.enabled = state;
    }
}
