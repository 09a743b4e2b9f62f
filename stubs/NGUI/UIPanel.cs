// Stand-in for NGUI's UIPanel (the NGUI UI asset is not available here): a panel as data (alpha, depth, clip region); nothing is drawn or clipped.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField]
    private float _alpha = 1f;

    [SerializeField]
    private int _depth = 0;

    [SerializeField]
    private Vector4 _clipRegion = new Vector4(0f, 0f, 300f, 200f);

    public override float alpha
    {
        get { return _alpha; }
        set { _alpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return _depth; }
        set { _depth = value; }
    }

    /// <summary>
    /// Clip centre (x, y) and size (z width, w height).
    /// </summary>
    public Vector4 baseClipRegion
    {
        get { return _clipRegion; }
        set { _clipRegion = value; }
    }
}
