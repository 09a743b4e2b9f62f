// Stand-in for NGUI's NGUIMath (the NGUI UI asset is not available here): the widget moving helper the game calls.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>
    /// Moves the widget or panel by x, y in its parent's space.
    /// </summary>
    public static void MoveWidget(UIRect w, float x, float y)
    {
        Transform t = w.cachedTransform;
        t.localPosition = t.localPosition + new Vector3(x, y, 0f);
    }
}
