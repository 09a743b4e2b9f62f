// Stand-in for NGUI's UIRect (the NGUI UI asset is not available here): the common base of widgets and panels, an alpha and a cached transform.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public Transform cachedTransform
    {
        get { return transform; }
    }

    public abstract float alpha { get; set; }
}
