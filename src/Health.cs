/*
 * Keeps an integer hitpoint count. Damage subtracts a hit's Amount unless the holder is already
 * dead or the source is in IgnoreSources. It then raises OnHit and plays pooled hit audio, and if
 * hitpoints reach zero or less, it plays death audio and raises OnDeath. Hits while dead are
 * ignored, so OnDeath fires once per drop to zero.
 */
using UnityEngine;
using System.Linq;

public class Health : MonoBehaviour
{
    public delegate void HealthHandler(Damage source);

    public event HealthHandler OnDeath;
    public event HealthHandler OnHit;

    public int Hitpoints;
    public int BaseHitpoints;

    public DamageSources[] IgnoreSources;

    public AudioClip DeathSFX;
    public AudioClip HitSFX;

    public void Reset(float modifier = 1f)
    {
        // Rounded to an integer, so BaseHitpoints 3 with modifier 1.2 gives 4.
        Hitpoints = Mathf.RoundToInt(BaseHitpoints * modifier);
    }

    public void Damage(Damage damage)
    {
		//the null check here helps stop enemies from killing themselvess on game over
		if (damage && Alive && !IgnoreSources.Contains(damage.SourceName))
        {
            Hitpoints -= damage.Amount;
            
            if (OnHit != null)
                OnHit(damage);

            if (HitSFX)
            {
                OneShotAudio instance = ObjectPool.objectPool.Get("OneShotAudio").GetComponent<OneShotAudio>();
                instance.Initialize(HitSFX, 0.2f);
            }

            if (!Alive)
            {
                if(DeathSFX)
                {
                    OneShotAudio instance = ObjectPool.objectPool.Get("OneShotAudio").GetComponent<OneShotAudio>();
                    instance.Initialize(DeathSFX, 0.2f);
                }

                if (OnDeath != null)
                    OnDeath(damage);
            }
        }
    }

    public bool Alive { get { return Hitpoints > 0; } }
}
