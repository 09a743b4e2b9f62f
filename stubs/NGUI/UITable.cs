// Stand-in for NGUI's UITable (the NGUI UI asset is not available here): places its active children in columns sized by the widgets they hold.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public enum Direction
    {
        Down,
        Up,
    }

    /// <summary>
    /// Children per row; 0 puts them all in one row.
    /// </summary>
    public int columns = 0;

    public Direction direction = Direction.Down;

    public Vector2 padding = Vector2.zero;

    /// <summary>
    /// Each column is as wide as its widest child and each row as high as its highest child
    /// (from the widgets under each child), plus the padding on both sides; the first cell's
    /// top-left corner is at the table's origin.
    /// </summary>
    public override void Reposition()
    {
        List<Transform> children = ChildrenToPlace();

        if (children.Count == 0)
        {
            return;
        }

        int columnCount = columns > 0 ? columns : children.Count;
        int rowCount = (children.Count + columnCount - 1) / columnCount;
        Vector2[] mins = new Vector2[children.Count];
        Vector2[] maxs = new Vector2[children.Count];
        float[] columnWidths = new float[columnCount];
        float[] rowHeights = new float[rowCount];

        for (int i = 0; i < children.Count; i++)
        {
            ChildBounds(children[i], out mins[i], out maxs[i]);
            int column = i % columnCount;
            int row = i / columnCount;
            columnWidths[column] = Mathf.Max(columnWidths[column], maxs[i].x - mins[i].x);
            rowHeights[row] = Mathf.Max(rowHeights[row], maxs[i].y - mins[i].y);
        }

        for (int i = 0; i < children.Count; i++)
        {
            int column = i % columnCount;
            int row = i / columnCount;

            float left = padding.x;
            for (int c = 0; c < column; c++)
            {
                left += columnWidths[c] + padding.x * 2f;
            }

            float offsetY = padding.y;
            for (int r = 0; r < row; r++)
            {
                offsetY += rowHeights[r] + padding.y * 2f;
            }

            Transform child = children[i];
            float x = left - mins[i].x;
            float y = direction == Direction.Down ? -offsetY - maxs[i].y : offsetY - mins[i].y;
            child.localPosition = new Vector3(x, y, child.localPosition.z);
        }
    }

    /// <summary>
    /// The rectangle of the active widgets under a child, in the table's space relative to the
    /// child's position; empty when it holds none.
    /// </summary>
    private void ChildBounds(Transform child, out Vector2 min, out Vector2 max)
    {
        min = Vector2.zero;
        max = Vector2.zero;
        bool any = false;
        Vector3 childPos = child.localPosition;

        foreach (UIWidget widget in child.GetComponentsInChildren<UIWidget>())
        {
            if (!widget.enabled)
            {
                continue;
            }

            for (int corner = 0; corner < 4; corner++)
            {
                Vector3 local = widget.LocalCorner(corner % 2, corner / 2);
                Vector3 inTable = transform.InverseTransformPoint(widget.transform.TransformPoint(local));
                Vector2 point = new Vector2(inTable.x - childPos.x, inTable.y - childPos.y);
                if (!any)
                {
                    min = point;
                    max = point;
                    any = true;
                }
                else
                {
                    min = Vector2.Min(min, point);
                    max = Vector2.Max(max, point);
                }
            }
        }
    }
}
