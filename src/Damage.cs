/*
 * Carries a hit amount (BaseAmount plus Modifier) and a source label, and applies it to any Health
 * on whatever it collides with or enters as a trigger. It then raises OnCollision with that object
 * whether or not the object had Health.
 */
using UnityEngine;

public class Damage : MonoBehaviour
{
    public delegate void DamageHandler(GameObject other);

    public event DamageHandler OnCollision;

    public int BaseAmount;
    public int Modifier;
    public DamageSources SourceName;

    public int Amount { get { return BaseAmount + Modifier; } }

    private void OnCollisionEnter(Collision other)
    {
        Health health = other.gameObject.GetComponent<Health>();
        if (health)
            health.Damage(this);

        if (OnCollision != null)
            OnCollision(other.gameObject);
    }
	private void OnTriggerEnter(Collider other)
    {
		
		Health health = other.gameObject.GetComponent<Health>();
        if (health)
		{
            health.Damage(this);
		}
        if (OnCollision != null)
		{
            OnCollision(other.gameObject);
		}
    }
}
