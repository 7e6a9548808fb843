/*
 * Runs an enemy's life cycle around its Health component. Awake subscribes Kill to Health.OnDeath
 * and DamageFlash to OnHit. Initialize revives a pooled instance with full hitpoints and the level
 * interval's colour. Kill reports score through the static OnDeath event, spawns fragment enemies,
 * particles and item drops, then either leaves a corpse or deactivates. Fragments read
 * levelInterval.Color in their own Initialize, so Initialize must have set levelInterval before
 * Kill runs.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour
{
    public delegate void EnemyHandler(int points);

    public static event EnemyHandler OnDeath;

    public string Name;
    public int ScoreValue;

    public Color DamageFlashColor;

    public string[] fragmentNames;
    public int numberOfFragments;

    public ParticleSystem OnDestroyParticles;

    public ItemDrop itemDropper;

    public bool LeavesCorpse;

    private LevelInterval levelInterval;

    private Renderer myRenderer;
    private Color originalColor;

    private Animator anim;

    private Health health;

    // Use this for initialization
    void Awake()
    {
        myRenderer = GetComponentInChildren<Renderer>();
        anim = GetComponent<Animator>();
        health = GetComponent<Health>();
        health.OnDeath += Kill;
        health.OnHit += DamageFlash;

        if (anim)
            anim.SetBool("Moving", true);

        originalColor = myRenderer.material.color;
    }

    /// <summary>
    /// OnDeath is static, so its subscribers outlive any single enemy, and clearing it drops every
    /// handler at once.
    /// </summary>
    public static void ClearEvents()
    {
        OnDeath = null;
    }

    public void DamageFlash(Damage source)
    {
        // Skips the flash on the killing hit, because Health raises OnHit before OnDeath and Kill
        // restores the colour itself.
        if (health.Alive)
        {
            StartCoroutine(Flash(DamageFlashColor, 0.1f));
        }
    }

    public IEnumerator Flash(Color color, float t)
    {
        myRenderer.material.color = color;
        yield return new WaitForSeconds(t);
        myRenderer.material.color = originalColor;
    }

    public void Kill(Damage source)
    {
        if (OnDeath != null)
            OnDeath(ScoreValue);
        if (PointUISpawner.instance && ScoreValue > 0)
            PointUISpawner.instance.ShowPointsAbove(transform, ScoreValue, PointsUIType.Score);

        SpawnFragments();
        
        if (OnDestroyParticles)
        {
            ParticleSystem ps = Instantiate(OnDestroyParticles, transform.position, OnDestroyParticles.transform.rotation);
            ps.transform.SetParent(LevelController.levelController.WorldContainer);
            Destroy(ps.gameObject, ps.main.duration);
        }

        if (itemDropper != null)
        {
            itemDropper.Drop(1, levelInterval);
        }

        myRenderer.material.color = originalColor;
        // With the colour restored first, stopping the coroutines ends any running Flash with the
        // original colour in place.
        StopAllCoroutines();

        if (LeavesCorpse)
        {
            anim.SetBool("Alive", false);
            GetComponent<Collider>().enabled = false;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void SpawnFragments()
    {        
        for (int i = 0; i < numberOfFragments; i++)
        {
            // Range(0, Length) never returns Length, so each fragment picks a valid random name.
            int random = UnityEngine.Random.Range(0, fragmentNames.Length);
            Vector3 spawnPoint = GetFragmentSpawnPoint(i+1);
            PooledObject instance = LevelController.levelController.AddObjectToWorld(fragmentNames[random], spawnPoint, transform.rotation * Quaternion.Euler(0, UnityEngine.Random.Range(-90f, 90f), 0), true);
            instance.GetComponent<MovementAI>().speed = UnityEngine.Random.Range(0f, 0.1f);
            instance.GetComponent<Enemy>().Initialize(levelInterval);
        }
    }

    private Vector3 GetFragmentSpawnPoint(int interval)
    {
        // Fragment i (counted from 1) sits 0.5*i units toward -x and 0.5 forward in z, so
        // fragments 1, 2 and 3 get x offsets of -0.5, -1 and -1.5.
        Vector3 dest = transform.position + new Vector3(-0.5f * interval, 0, 0.5f);
        return dest;
    }

    public void Initialize(LevelInterval lvlinterval)
    {
        if (anim)
        {
            anim.SetBool("Alive", true);
            anim.SetBool("Moving", true);
        }

        GetComponent<Collider>().enabled = true;

        levelInterval = lvlinterval;

        // Restores BaseHitpoints, then stores the interval colour as originalColor so later
        // flashes return to it.
        health.Reset(1f);
        myRenderer.material.color = levelInterval.Color;
        originalColor = myRenderer.material.color;
    }

    public void DisableGameObject()
    {
        gameObject.SetActive(false);
    }
}
