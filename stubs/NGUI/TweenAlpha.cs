// Stand-in for NGUI's TweenAlpha (the NGUI UI asset is not available here): tweens the alpha of the object's widget or panel.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private float _value = 1f;

    /// <summary>
    /// The alpha of the object's widget or panel (the tween's own value when it has neither).
    /// </summary>
    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : _value;
        }
        set
        {
            _value = value;
            UIRect rect = GetComponent<UIRect>();
            if (rect != null)
            {
                rect.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    /// <summary>
    /// Tweens the object's alpha from its current value to alpha over duration seconds.
    /// </summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        tween.FinishIfInstant();
        return tween;
    }
}
