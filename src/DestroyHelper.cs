/*
 * Exposes DestroyMe, which destroys the GameObject this component is on.
 */
using UnityEngine;

public class DestroyHelper : MonoBehaviour
{
	public void DestroyMe() {
		Destroy(gameObject);
	}
}
