/*
 * Destroys its own GameObject duration seconds after Awake, so duration must already be set on the
 * prefab or in the inspector.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
	public float duration;

	private void Awake() 
	{
		Destroy(gameObject, duration);
	}
}
