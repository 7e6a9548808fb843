using UnityEngine;

/// <summary>
/// A pooled shot that flies straight ahead and goes back to the pool on its first collision.
/// </summary>
public class Projectile : MonoBehaviour
{
    public float speed;

    private Damage damage;

    private void Awake()
    {
        damage = GetComponent<Damage>();
        // Subscribed once; reuse from the pool goes through Init.
        damage.OnCollision += Hit;
    }

    void Update()
    {
        transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
    }

    /// <summary>
    /// The shooter's damage stat is added on top of the projectile's base damage.
    /// </summary>
    public void Init(ShipStats stats, DamageSources source)
    {
        damage.Modifier = stats.damage;
        damage.SourceName = source;
    }

    void Hit(GameObject other)
    {
        gameObject.SetActive(false);
    }
}
