// Stand-in for NGUI's NGUITools (the NGUI UI asset is not available here): the helpers the game calls (add a child from a prefab, set layers, adjust depths).
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// A copy of the prefab under the parent, at the parent's origin with no rotation, unit scale
    /// and the parent's layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = parent != null
            ? Object.Instantiate(prefab, parent.transform)
            : Object.Instantiate(prefab);

        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }

        return go;
    }

    /// <summary>
    /// The layer of the object and all its children.
    /// </summary>
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            SetLayer(t.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// Marks an object changed for the editor; outside the editor there is nothing to mark.
    /// </summary>
    public static void SetDirty(Object obj)
    {
    }

    /// <summary>
    /// Moves the object's panels by the adjustment in depth or, when it has none, its widgets.
    /// Returns 1 when panels were adjusted, 2 for widgets, 0 for neither.
    /// </summary>
    public static int AdjustDepth(GameObject go, int adjustment)
    {
        if (go == null)
        {
            return 0;
        }

        UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
        if (panels.Length > 0)
        {
            foreach (UIPanel panel in panels)
            {
                panel.depth += adjustment;
            }

            return 1;
        }

        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        foreach (UIWidget widget in widgets)
        {
            widget.depth += adjustment;
        }

        return widgets.Length > 0 ? 2 : 0;
    }
}
