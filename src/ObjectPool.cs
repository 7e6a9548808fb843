using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out pooled objects by prefab name, reusing inactive instances before making new ones.
/// Instances wait under the pool; callers that place one in the level re-parent it.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool objectPool;

    public PooledObject[] prefabs;

    private Dictionary<string, List<PooledObject>> instances;

    private void Awake()
    {
        // The last instance to wake becomes the shared pool.
        objectPool = this;
        instances = new Dictionary<string, List<PooledObject>>();
    }

    /// <summary>
    /// True while an object placed in the level (re-parented out of the pool) is still active.
    /// Projectiles and sounds stay under the pool, so the player's own fire does not hold up the
    /// end of a stage.
    /// </summary>
    public bool HasActiveObjects
    {
        get
        {
            foreach (List<PooledObject> list in instances.Values)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] && list[i].gameObject.activeSelf && list[i].transform.parent != transform)
                        return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Returns an active instance of the prefab with this name, or null if the pool has no such
    /// prefab.
    /// </summary>
    public PooledObject Get(string name)
    {
        List<PooledObject> list;
        if (!instances.TryGetValue(name, out list))
        {
            list = new List<PooledObject>();
            instances.Add(name, list);
        }

        for (int i = 0; i < list.Count; i++)
        {
            // Destroyed instances compare equal to null and are skipped.
            if (list[i] && !list[i].gameObject.activeSelf)
            {
                list[i].transform.SetParent(transform);
                list[i].gameObject.SetActive(true);
                return list[i];
            }
        }

        PooledObject prefab = System.Array.Find(prefabs, p => p.gameObject.name == name);
        if (prefab == null)
        {
            Debug.LogError("No pooled prefab named " + name);
            return null;
        }

        PooledObject instance = Instantiate(prefab);
        instance.transform.SetParent(transform);
        instance.gameObject.SetActive(true);
        list.Add(instance);
        return instance;
    }

    public void DeactivateAll()
    {
        foreach (List<PooledObject> list in instances.Values)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i])
                    list[i].gameObject.SetActive(false);
            }
        }
    }
}
