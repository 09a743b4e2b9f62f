// Stand-in for NGUI's UIGrid (the NGUI UI asset is not available here): places its active children in fixed-size cells, row by row or column by column.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;

    /// <summary>
    /// Cells on one line before the next line starts; 0 keeps everything on one line.
    /// </summary>
    public int maxPerLine = 0;

    public float cellWidth = 200f;
    public float cellHeight = 200f;

    /// <summary>
    /// Children in sibling order; the first cell is at the grid's origin, lines go right (x) and
    /// down (-y). Each child keeps its z.
    /// </summary>
    public override void Reposition()
    {
        List<Transform> children = ChildrenToPlace();

        int x = 0;
        int y = 0;
        foreach (Transform child in children)
        {
            float z = child.localPosition.z;
            if (arrangement == Arrangement.Horizontal)
            {
                child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
            }
            else
            {
                child.localPosition = new Vector3(cellWidth * y, -cellHeight * x, z);
            }

            x++;
            if (maxPerLine > 0 && x >= maxPerLine)
            {
                x = 0;
                y++;
            }
        }
    }
}
