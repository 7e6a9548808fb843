/// <summary>
/// Serializable pair of an item identifier string and its float chance value.
/// </summary>
[System.Serializable]
public struct Drop
{
    public string item;
    public float chance;
}
