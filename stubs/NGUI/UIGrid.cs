// Stand-in for NGUI's UIGrid (the NGUI UI asset is not available here): places its active children in fixed-size cells, row by row or column by column.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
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
    /// Inactive children get no cell.
    /// </summary>
    public bool hideInactive = true;

    private bool _repositionNow;

    /// <summary>
    /// Setting it asks for a Reposition on the next frame.
    /// </summary>
    public bool repositionNow
    {
        get { return _repositionNow; }
        set { _repositionNow = value; }
    }

    protected void Start()
    {
        Reposition();
    }

    protected void Update()
    {
        if (_repositionNow)
        {
            _repositionNow = false;
            Reposition();
        }
    }

    /// <summary>
    /// Children in sibling order; the first cell is at the grid's origin, lines go right (x) and
    /// down (-y). Each child keeps its z.
    /// </summary>
    public void Reposition()
    {
        _repositionNow = false;

        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }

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
