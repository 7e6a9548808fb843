/*
 * Draws one stat bar as a row of node images: nodes at or beyond the maximum are hidden, nodes
 * below the current value are green and the rest are white. ShowProjected also paints the next
 * free nodes blue and remembers them, so HideProjected can turn just those back to white without
 * redrawing the whole bar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShipStatsDisplay : MonoBehaviour
{
    public Image Current;
    public Image Projected;

    Vector2 maxSize;
    Animator currentAnim;
    Animator projectedAnim;

    public Image[] nodes;

    List<Image> projectedNodes;

    private void Awake()
    {
        projectedNodes = new List<Image>();
    }

    public void LoadStats(int max, int current)
    {
        projectedNodes.Clear();

        // Example: max 4 and current 2 with six nodes gives two green, two white and two hidden
        // nodes.
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i].gameObject.SetActive(i < max);
            if(i < current)
                nodes[i].color = Color.green;
            else
                nodes[i].color = Color.white;
        }
    }

    public void ShowProjected(int max, int current, int projected)
    {
        projectedNodes.Clear();

        // Counts the blue nodes still to paint; a projection of zero or less paints none.
        int added = projected;
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i].gameObject.SetActive(i < max);
            if(i < current)
                nodes[i].color = Color.green;
            else if (added > 0)
            {
                nodes[i].color = Color.blue;
                added--;
                projectedNodes.Add(nodes[i]);
            }
            else
                nodes[i].color = Color.white;
        }
    }
    
    public void HideProjected()
    {
        // Only nodes painted blue by the last ShowProjected are reset.
        foreach (Image img in projectedNodes)
            img.color = Color.white;
        projectedNodes.Clear();
    }

    public void Reset()
    {
    }
}
