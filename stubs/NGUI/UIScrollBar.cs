// Stand-in for NGUI's UIScrollBar (the NGUI UI asset is not available here): a progress bar with a thumb size; nothing is drawn.
using UnityEngine;

public class UIScrollBar : UIProgressBar
{
    [SerializeField]
    private float _barSize = 1f;

    /// <summary>
    /// The thumb's share of the bar, 0..1.
    /// </summary>
    public float barSize
    {
        get { return _barSize; }
        set { _barSize = Mathf.Clamp01(value); }
    }
}
