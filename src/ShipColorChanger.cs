/*
 * Tints every material of the listed renderers one colour and can put each back to the colour it
 * had at Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipColorChanger : MonoBehaviour
{
    public Renderer[] renderers;
    private List<Material> mats;
    private List<Color> originals;

    /// <summary>
    /// Reading materials yields this renderer's own material instances, so tinting leaves shared
    /// assets alone; mats and originals stay aligned by index.
    /// </summary>
    void Awake()
    {
        mats = new List<Material>();
        originals = new List<Color>();
        for(int i = 0; i < renderers.Length; i++)
        {
            for(int j = 0; j < renderers[i].materials.Length; j++)
            {
                mats.Add(renderers[i].materials[j]);
                originals.Add(renderers[i].materials[j].color);
            }
        }
    }

    public void ChangeTo(Color newColor)
    {
        for(int i = 0; i < mats.Count; i++)
        {
            mats[i].color = newColor;
        }
        
    }

    public void ResetToOriginal()
    {
        for (int i = 0; i < mats.Count; i++)
        {
            mats[i].color = originals[i];
        }
    }
}
