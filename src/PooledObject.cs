using UnityEngine;

/// <summary>
/// Marks an object owned by the ObjectPool: it is deactivated to go back to the pool, never
/// destroyed.
/// </summary>
public class PooledObject : MonoBehaviour
{
}
