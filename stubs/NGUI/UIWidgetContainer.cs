// Stand-in for NGUI's UIWidgetContainer (the NGUI UI asset is not available here): the common part of UIGrid and UITable, which reposition their active children on Start and when asked.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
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

    public abstract void Reposition();

    /// <summary>
    /// The children in sibling order that get a place, and clears the pending reposition.
    /// </summary>
    protected List<Transform> ChildrenToPlace()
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
        return children;
    }
}
