// Stand-in for NGUI's UIRoot (the NGUI UI asset is not available here): the list of active roots and the pixel size adjustment from the manual height.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    /// <summary>
    /// The height of the UI in its own units, whatever the screen height.
    /// </summary>
    public int manualHeight = 720;

    /// <summary>
    /// UI units per screen pixel at the current screen height.
    /// </summary>
    public float pixelSizeAdjustment
    {
        get { return GetPixelSizeAdjustment(Screen.height); }
    }

    /// <summary>
    /// UI units per screen pixel for a screen this many pixels high: 1080 units on 540 pixels
    /// gives 2.
    /// </summary>
    public float GetPixelSizeAdjustment(int height)
    {
        if (height <= 0)
        {
            return 1f;
        }

        return (float)manualHeight / height;
    }

    protected void OnEnable()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
    }

    protected void OnDisable()
    {
        list.Remove(this);
    }
}
