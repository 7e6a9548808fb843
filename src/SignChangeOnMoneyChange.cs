/*
 * Drives a sign's Animator from score changes: after Start it listens to Player.OnScoreUpdated and
 * shows the front face once the score reaches MinMoney, playing a pooled one-shot spin sound on
 * each update while active. Other methods flip it back, raise it or toggle its collider.
 */
using UnityEngine;

public class SignChangeOnMoneyChange : MonoBehaviour {
    public int MinMoney;
    public AudioClip spinSFX;
    private Collider hitbox;
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        hitbox = GetComponent<Collider>();
    }

    private void Start () {
        if(Player.player)
            Player.OnScoreUpdated += FlipSign;
	}

    private void OnDestroy()
    {
        Player.OnScoreUpdated -= FlipSign;
    }

	public void FlipSign(int currentScore)
    {
        if (!gameObject.activeInHierarchy)
            return;
        // With MinMoney 100, a score of 100 shows the front and 99 hides it.
        if ( currentScore >= MinMoney)
            anim.SetBool("ShowFront", true);
        else
            anim.SetBool("ShowFront", false);

        OneShotAudio source = ObjectPool.objectPool.Get("OneShotAudio").GetComponent<OneShotAudio>();
        source.Initialize(spinSFX, 0.2f);

    }

    public void ManualFlip()
    {
        anim.SetBool("ShowFront", false);
    }

    public void ActivateSign(bool value)
    {
        anim.SetBool("isUp", value);
    }

    public void EnableCollider(bool state)
    {
        hitbox.enabled = state;

    }
}
