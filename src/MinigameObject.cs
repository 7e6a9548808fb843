/*
 * A collectible or bomb that can be removed in two ways: death through its Health component, or
 * Collect. Either way it notifies OnRemoved listeners and destroys itself, and bombs also spawn a
 * particle effect and an explosion.
 */
using UnityEngine;

public class MinigameObject : MonoBehaviour
{

    public int Value;
    public bool isBomb;

    public GameObject explosion;
    public ParticleSystem bombEffect;
    public AudioClip collectSFX;

    public delegate void MinigameObjectHandler(MinigameObject obj);
    public event MinigameObjectHandler OnRemoved;

    void Start()
    {
        GetComponent<Health>().OnDeath += Kill;
    }

    public void Kill(Damage source)
    {
        if (isBomb)
        {
            var obj = Instantiate(bombEffect, transform.position, transform.rotation);
            // The effect object lives for its particle system's main duration.
            Destroy(obj.gameObject, obj.main.duration);
            Instantiate(explosion, transform.position, transform.rotation);
        }

        if (OnRemoved != null)
        {
            OnRemoved(this);
            // Clearing the event after invoking means listeners hear at most one removal, even if
            // both paths run.
            OnRemoved = null;
        }
        Destroy(gameObject);
    }

    

    public void Collect()
    {
        if (OnRemoved != null)
        {
            OnRemoved(this);
            OnRemoved = null;
        }
        Destroy(gameObject);
    }
}
