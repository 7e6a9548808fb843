using UnityEngine;
using UnityEngine.UI;
using System;

public class SpriteToggle : MonoBehaviour
{
    public string[] names;
    public Sprite[] sprites;

    private Image image;

    void Awake()
    {
        image = GetComponent<Image>();
        // The starting sprite is looked up as "Crystal", so names needs that entry.
        SwitchTo("Crystal");
    }

    public void SwitchTo(string spriteName)
    {
        // names and sprites are parallel arrays: the sprite at the same index as the matching name
        // is used.
        int ind = Array.IndexOf(names, spriteName);//did it this way so that its not alphabetized
        image.sprite = sprites[ind];
    }
}
