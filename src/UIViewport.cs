/*
 * Each frame after updates, converts the two corner transforms to screen points through the source
 * camera. It then sets this camera's normalized viewport rect to the area between them and scales
 * its orthographic size with that rect's height.
 */
using UnityEngine;

/// <summary>
///     Fits the attached camera's viewport to the screen area between two world-space corners.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    private Camera mCam;

    private void Start()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    private void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            var topLeftScreen = sourceCamera.WorldToScreenPoint(topLeft.position);
            var bottomRightScreen = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // The rect's y comes from the bottom-right corner because screen coordinates start at
            // the bottom; corners at (100,600) and (500,200) on a 1000x800 screen give x 0.1, y
            // 0.25, width 0.4 and height 0.5.
            var rect = new Rect(
                topLeftScreen.x / Screen.width,
                bottomRightScreen.y / Screen.height,
                (bottomRightScreen.x - topLeftScreen.x) / Screen.width,
                (topLeftScreen.y - bottomRightScreen.y) / Screen.height);

            var size = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
