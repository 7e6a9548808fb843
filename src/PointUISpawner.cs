/*
 * Serves as a globally reachable spawner of floating point labels on this object's canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointUISpawner : MonoBehaviour
{
    public static PointUISpawner instance;

    public NewPoints newpointsPrefab;
    public NewPoints newmoneyPrefab;
    private Canvas canvas;

    private void Awake()
    {
        // Each Awake overwrites the static reference, so the last spawner to wake is the one used.
        instance = this;
        canvas = GetComponent<Canvas>();
    }

    public void ShowPointsAbove(Transform target, int value, PointsUIType type)
    {
        NewPoints o;
        // Every type other than Score gets the money prefab.
        if (type == PointsUIType.Score)
        {
            o = Instantiate(newpointsPrefab);
        }
        else
        {
            o = Instantiate(newmoneyPrefab);
        }
        o.Init(target, canvas, value);
    }
}
