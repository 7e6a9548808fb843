/*
 * Drives one player ship: it swaps in weapon and character prefabs, combines base and purchased
 * stats, fires the weapon in step with the character's firing animation, and runs death effects
 * when its Health reports death. Awake caches Health, subscribes Kill to its OnDeath event, then
 * resets to the default loadout. That leaves the ship idle until ToggleActivity(true) starts the
 * engine and the movement animation.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Ship : MonoBehaviour
{
    public string Name;
    public int Cost;

    public ShipAvailability availability;

    public Weapon weaponDefault;
    public CharacterAnimationController characterDefault;

    public ShipStats maxStats;
    public ShipStats baseStats;
    public ShipStats purchasedStats;

    /// <summary>
    /// Recomputed on every read by adding the two stat sets, so anything added through
    /// AddModification shows up at once; maxStats plays no part here.
    /// </summary>
    public ShipStats Stats { get { return baseStats + purchasedStats; } }

    public ParticleSystem onDeathEffect;
    public AudioClip DeathSFX;

    [Header("DONT SET IN INSPECTOR PLS")]
    public Weapon weapon;
    public Transform projectileSpawn, characterSpawn;
    /// <summary>
    /// Replaced by LoadCharacter; FireWeapon, CeaseFire and Kill call whatever instance it holds at
    /// that moment.
    /// </summary>
    public CharacterAnimationController characterAnimationController;
    public ParticleSystem[] particleEffects;

    public ParticleSystem Engine;
    public Animator anim;
    public Renderer renderer;

    private Health health;
    private bool alive;

    void Awake()
    {
        // Health must be cached before ResetShipToDefault, since that method calls health.Reset.
        health = GetComponent<Health>();
        health.OnDeath += Kill;
        ResetShipToDefault();
    }

    public void FireWeapon(DamageSources source)
    {
        // The animation length is the base cooldown cut by 10% per point of cooldownReduction, so
        // a base of 0.5 with reduction 2 gives 0.5 * 0.8 = 0.4. Nothing happens while the weapon
        // is not ready.
        if (weapon.ReadyToFire)
        {
            // if the character is wearing an animation, fire it at the same time
            characterAnimationController.FireWeapon(weapon.baseCooldown * (1f - (Stats.cooldownReduction * 0.1f)));
            weapon.Fire(Stats, source);
        }
    }

    public void CeaseFire()
    {
        // A zero duration ends the character's firing animation; the weapon itself gets no call.
        characterAnimationController.FireWeapon(0f);
    }

    public void AnimateTurn(float xVelocity)
    {
        anim.SetFloat("xVelocity", xVelocity);
    }

    public void Kill(Damage source)
    {
        // for now our killing function will just play nice particle effect and play a sound
        GetComponent<Collider>().enabled = false;
        // The spawned effect destroys itself after its own main duration.
        if (onDeathEffect)
        {
            ParticleSystem effect = Instantiate(onDeathEffect, transform.position, onDeathEffect.transform.rotation);
            Destroy(effect.gameObject, effect.main.duration);
        }
        if (DeathSFX)
        {

            // The audio player is taken from the shared object pool under the key OneShotAudio
            // instead of being instantiated.
            OneShotAudio sfx = ObjectPool.objectPool.Get("OneShotAudio").GetComponent<OneShotAudio>();
            sfx.Initialize(DeathSFX, 0f);
        }
        if(GameManager.gameManager)
        {
            GameManager.gameManager.EnterPostGame();
        }
        for(int i = 0; i < particleEffects.Length; i++)
        {
            particleEffects[i].Stop();
        }

        characterAnimationController.Death();
        
        anim.SetBool("Alive", false);

        // Stops the engine and clears Moving; the collider disabled above stays off.
        ToggleActivity(false);
    }

    public void ResetShipToDefault()
    {
        // Each load destroys the previous instance, so calling this again still leaves one weapon
        // and one character.
        LoadWeapon(weaponDefault);
        LoadCharacter(characterDefault);
        ToggleActivity(false);
        health.Reset(1f);
    }

    public void LoadWeapon(Weapon newWeapon)
    {
        if (weapon)
        {
            Destroy(weapon.gameObject);
        }

        // Spawned at projectileSpawn's pose and parented to the ship so it follows it, but hidden
        // until ToggleVisibility(true) is called.
        weapon = Instantiate(newWeapon, projectileSpawn.position, projectileSpawn.rotation);
        weapon.transform.SetParent(transform);
        weapon.ToggleVisibility(false);
    }

    public void LoadCharacter(CharacterAnimationController newCharacter)
    {
        if (characterAnimationController)
        {
            Destroy(characterAnimationController.gameObject);
        }

        characterAnimationController = Instantiate(newCharacter);
        // Passing false keeps the prefab's local transform relative to characterSpawn; the
        // position is then zeroed to sit on the spawn point.
        characterAnimationController.transform.SetParent(characterSpawn, false);
        characterAnimationController.transform.localPosition = Vector3.zero;
        
        // A zero cooldown stops any firing animation carried over from the prefab.
        characterAnimationController.FireWeapon(0f); // just to make sure we aren't firing...
    }

    /// <summary>
    /// Mods add up with each call, and Stats picks them up on its next read.
    /// </summary>
    public void AddModification(ShipStats newMod)
    {
        // for now just add the mod stats directly to purchasedStats. I hope this to be more physical later on
        purchasedStats += newMod;
    }

    public void ToggleActivity(bool state)
    {
        if (state)
        {
            Engine.Play();
            anim.SetBool("Moving", true);
        }
        else
        {
            anim.SetBool("Moving", false);
            Engine.Stop();
        }
    }
}
