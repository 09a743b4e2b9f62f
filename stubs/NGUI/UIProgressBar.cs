// Stand-in for NGUI's UIProgressBar (the NGUI UI asset is not available here): a value from 0 to 1 whose changes run the onChange delegates; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection
    {
        LeftToRight,
        RightToLeft,
        BottomToTop,
        TopToBottom,
    }

    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;

    public FillDirection fillDirection = FillDirection.LeftToRight;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private float _value = 1f;

    private float _alpha = 1f;

    /// <summary>
    /// Clamped to 0..1; a change runs onChange.
    /// </summary>
    public float value
    {
        get { return _value; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (clamped == _value)
            {
                return;
            }

            _value = clamped;
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>
    /// The bar's alpha, given to its foreground and background widgets.
    /// </summary>
    public float alpha
    {
        get { return _alpha; }
        set
        {
            _alpha = value;
            if (foregroundWidget != null)
            {
                foregroundWidget.alpha = value;
            }

            if (backgroundWidget != null)
            {
                backgroundWidget.alpha = value;
            }
        }
    }
}
