// Stand-in for NGUI's UIWidget (the NGUI UI asset is not available here): a widget as data (color, alpha, depth, size, pivot) with anchoring to another widget; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField]
    private Color _color = Color.white;

    [SerializeField]
    private Pivot _pivot = Pivot.Center;

    [SerializeField]
    private int _width = 100;

    [SerializeField]
    private int _height = 100;

    [SerializeField]
    private int _depth = 0;

    private Transform _anchorTarget;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public override float alpha
    {
        get { return _color.a; }
        set
        {
            Color c = _color;
            c.a = value;
            _color = c;
        }
    }

    public int depth
    {
        get { return _depth; }
        set { _depth = value; }
    }

    public int width
    {
        get { return _width; }
        set { _width = Mathf.Max(0, value); }
    }

    public int height
    {
        get { return _height; }
        set { _height = Mathf.Max(0, value); }
    }

    public Vector2 localSize
    {
        get { return new Vector2(_width, _height); }
    }

    /// <summary>
    /// Changing the pivot keeps the widget's rectangle where it is: the transform moves to the
    /// new pivot point of the same rectangle.
    /// </summary>
    public Pivot pivot
    {
        get { return _pivot; }
        set
        {
            if (_pivot == value)
            {
                return;
            }

            Vector2 before = PivotOffset(_pivot);
            Vector2 after = PivotOffset(value);
            _pivot = value;

            Vector3 newOrigin = new Vector3((after.x - before.x) * _width, (after.y - before.y) * _height, 0f);
            transform.position = transform.TransformPoint(newOrigin);
        }
    }

    /// <summary>
    /// Anchors all four sides to the target with no offsets; ResetAnchors applies it.
    /// </summary>
    public void SetAnchor(Transform target)
    {
        _anchorTarget = target;
    }

    /// <summary>
    /// Fits the widget over its anchor target: the target widget's size (in this widget's
    /// scale) and centre; a target without a widget gives only its position.
    /// </summary>
    public void ResetAnchors()
    {
        if (_anchorTarget == null)
        {
            return;
        }

        Vector3 targetCenter;
        UIWidget targetWidget = _anchorTarget.GetComponent<UIWidget>();
        if (targetWidget != null)
        {
            Vector3 targetScale = _anchorTarget.lossyScale;
            Vector3 ownScale = transform.lossyScale;
            float scaleX = ownScale.x != 0f ? targetScale.x / ownScale.x : 1f;
            float scaleY = ownScale.y != 0f ? targetScale.y / ownScale.y : 1f;
            width = Mathf.RoundToInt(targetWidget.width * scaleX);
            height = Mathf.RoundToInt(targetWidget.height * scaleY);
            targetCenter = _anchorTarget.TransformPoint(targetWidget.LocalCorner(0.5f, 0.5f));
        }
        else
        {
            targetCenter = _anchorTarget.position;
        }

        Vector3 ownCenter = transform.TransformPoint(LocalCorner(0.5f, 0.5f));
        transform.position = transform.position + (targetCenter - ownCenter);
    }

    /// <summary>
    /// A point of the widget's rectangle in its local space: (0, 0) is the bottom-left corner,
    /// (1, 1) the top-right one.
    /// </summary>
    internal Vector3 LocalCorner(float fx, float fy)
    {
        Vector2 offset = PivotOffset(_pivot);
        return new Vector3((fx - offset.x) * _width, (fy - offset.y) * _height, 0f);
    }

    /// <summary>
    /// Where the pivot sits in the rectangle: x 0 left, 1 right; y 0 bottom, 1 top.
    /// </summary>
    internal static Vector2 PivotOffset(Pivot pivot)
    {
        float x = 0.5f;
        if (pivot == Pivot.TopLeft || pivot == Pivot.Left || pivot == Pivot.BottomLeft)
        {
            x = 0f;
        }
        else if (pivot == Pivot.TopRight || pivot == Pivot.Right || pivot == Pivot.BottomRight)
        {
            x = 1f;
        }

        float y = 0.5f;
        if (pivot == Pivot.BottomLeft || pivot == Pivot.Bottom || pivot == Pivot.BottomRight)
        {
            y = 0f;
        }
        else if (pivot == Pivot.TopLeft || pivot == Pivot.Top || pivot == Pivot.TopRight)
        {
            y = 1f;
        }

        return new Vector2(x, y);
    }
}
