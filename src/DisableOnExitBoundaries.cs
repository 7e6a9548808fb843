/*
 * Deactivates any object entering this trigger that carries a PooledObject component.
 */
using UnityEngine;

public class DisableOnExitBoundaries : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PooledObject>())
        {
            other.gameObject.SetActive(false);
        }
    }
}
