/*
 * Spawns up to amount pooled items at this object's position and rotation, with a small random
 * yaw, under the same parent.
 */
using UnityEngine;

public class ItemDrop : MonoBehaviour
{
    public Drop[] pool;


    public void Drop(int amount, LevelInterval levelInterval)
    {
        for (int i = 0; i < amount; i++)
        {
            string item = GetDrop();
            if (item == "NULL")
                continue;

            PooledObject instance = ObjectPool.objectPool.Get(item);

            instance.transform.position = this.transform.position;
            instance.transform.rotation = this.transform.rotation;
            instance.transform.Rotate(new Vector3(0, Random.Range(-5f, 5f), 0));
            instance.transform.SetParent(transform.parent);
        }
    }

    private string GetDrop()
    {
        // Entries are rolled in order at chance percent each, and the first success wins, so
        // earlier entries take priority; "NULL" means no drop.
        for (int i = 0; i < pool.Length; i++)
        {
            if (Random.Range(0, 100) < pool[i].chance)
            {
                return pool[i].item;
            }
        }
        return "NULL";
    }
}
