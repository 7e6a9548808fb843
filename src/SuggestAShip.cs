using UnityEngine;

public class SuggestAShip : MonoBehaviour
{
    public string ShipName;

    //Used to persist the object
    private void Start()
    {
        // Keeps ShipName across scene loads; Unity applies this only to root objects.
        DontDestroyOnLoad(gameObject);
    }
}
