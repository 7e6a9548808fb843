/*
 * Item that spawns one pooled projectile per turret when its cooldown, counted down every frame,
 * has run out. Firing resets the cooldown from baseCooldown scaled by cooldownReduction; AddTo
 * gives the weapon to a ship and hides its model.
 */
using UnityEngine;

public class Weapon : Item
{
    public string projectile;

    public float baseCooldown;

    public GameObject model;

    float cooldownTimer;

    AudioSource onFireSFX;

    public bool ReadyToFire
    {
        get
        {
            return (cooldownTimer <= 0);
        }
    }

    private void Awake()
    {
        onFireSFX = GetComponent<AudioSource>();
    }

    void Update()
    {
        cooldownTimer -= Time.deltaTime;
    }

    public void ToggleVisibility(bool state)
    {
        model.SetActive(state);
    }

    public void Fire(ShipStats stats, DamageSources source)
    {
        if(cooldownTimer <= 0)
        {
            for (int i = 0; i < stats.turrets; i++)
            {
                var b = ObjectPool.objectPool.Get(projectile);
                // Spaces turrets 0.2 apart around the muzzle: with 3 turrets, integer 3/2 is 1,
                // giving offsets -0.2, 0 and 0.2.
                b.transform.position = transform.position + new Vector3((i-stats.turrets/2)*.2f, 0, 0);
                b.transform.rotation = transform.rotation;
                b.GetComponent<Projectile>().Init(stats, source);

                b.GetComponent<Damage>().SourceName = source;

                // Each point of cooldownReduction cuts 10%: base 1s with 3 gives 0.7s, and 10 or
                // more gives zero or less.
                cooldownTimer = baseCooldown * (1 - .1f * stats.cooldownReduction);
            }

            onFireSFX.pitch = 1 + Random.Range(-.08f, .08f);
            onFireSFX.Play();
        }
    }

    public override void AddTo(Ship ship)
    {
        ship.LoadWeapon(this);
        ToggleVisibility(false);
    }
}
