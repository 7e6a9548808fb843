/*
 * Fires on a randomized timer. Update adds up time, and when it reaches nextShotIn it triggers the
 * "Attack" animation and draws a new interval. SpawnProjectile places a pooled projectile at
 * weaponPosition with the enemy's rotation and enemy stats.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    public string projectileName;
    public Transform weaponPosition;
    public float weaponCooldown;
    public float weaponCooldownVariation;
    public Animator enemyAnim;
    public AnimationClip attackingClip;
    private float nextShotIn;
    private float weaponTimer;

    // Use this for initialization
    private void Start()
    {
        PrepNextShot();
    }

    // Update is called once per frame
    private void Update()
    {
        weaponTimer += Time.deltaTime;
        if (weaponTimer >= nextShotIn) {
            Fire();
            PrepNextShot();
			// Scales the attack clip to the new interval, so a 1.5s clip with a 3s interval plays
			// at speed 0.5.
			enemyAnim.SetFloat("ShootingSpeed", attackingClip.length/nextShotIn);
        }
    }

    private void Fire()
    {
		enemyAnim.SetTrigger("Attack");
    }
	
	public void SpawnProjectile()
	{
		PooledObject projectileInstance = ObjectPool.objectPool.Get(projectileName);
		projectileInstance.transform.position = weaponPosition.position;
		projectileInstance.transform.rotation = this.transform.rotation;
		
		//also define the stats of the projectile as the enemy
        projectileInstance.GetComponent<Projectile>().Init(new ShipStats(), DamageSources.Enemy);
        GetComponent<AudioSource>().Play();
	}

    private void OnEnable()
    {
        PrepNextShot();
    }

    private void PrepNextShot()
    {
        // The interval is weaponCooldown plus or minus the variation, so 2 with 0.5 gives 1.5 to
        // 2.5 seconds.
        nextShotIn = weaponCooldown + Random.Range(-weaponCooldownVariation, weaponCooldownVariation);
        weaponTimer = 0;
    }
}
