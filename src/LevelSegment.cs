using UnityEngine;

/// <summary>
/// Marker component for level segment prefabs.
/// </summary>
public class LevelSegment : MonoBehaviour
{

}
