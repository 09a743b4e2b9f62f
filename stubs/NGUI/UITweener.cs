// Stand-in for NGUI's UITweener (the NGUI UI asset is not available here): the base of the tweens, moving a value from start to end over its duration on the frame loop.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    private float _factor;

    /// <summary>
    /// How far the tween is, 0 at the start and 1 at the end.
    /// </summary>
    public float tweenFactor
    {
        get { return _factor; }
    }

    protected void Update()
    {
        _factor = duration > 0f ? _factor + Time.deltaTime / duration : 1f;
        if (_factor >= 1f)
        {
            _factor = 1f;
            OnUpdate(1f);
            enabled = false;
        }
        else
        {
            OnUpdate(_factor);
        }
    }

    /// <summary>
    /// Sets the value at this point of the tween (0 start, 1 end).
    /// </summary>
    protected abstract void OnUpdate(float factor);

    /// <summary>
    /// The object's tween of this kind (added if missing), restarted; a zero duration sets the
    /// end value at once.
    /// </summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }

        UITweener restarted = tween;
        restarted.duration = duration;
        restarted._factor = 0f;
        restarted.enabled = true;
        return tween;
    }

    /// <summary>
    /// For a zero duration: the end value now, and the tween stops.
    /// </summary>
    protected void FinishIfInstant()
    {
        if (duration <= 0f)
        {
            _factor = 1f;
            OnUpdate(1f);
            enabled = false;
        }
    }
}
