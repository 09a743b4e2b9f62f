// Stand-in for NGUI's UICamera (the NGUI UI asset is not available here): the UI camera, ray tests against UI colliders and message delivery to objects.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    private static readonly List<UICamera> Cameras = new List<UICamera>();

    /// <summary>
    /// The camera of the UI; the first enabled UICamera's camera unless set otherwise.
    /// </summary>
    public static Camera currentCamera;

    /// <summary>
    /// Layers whose colliders receive UI events; -1 is all.
    /// </summary>
    public int eventReceiverMask = -1;

    private Camera _camera;

    protected void OnEnable()
    {
        _camera = GetComponent<Camera>();
        if (!Cameras.Contains(this))
        {
            Cameras.Add(this);
        }

        if (currentCamera == null)
        {
            currentCamera = _camera;
        }
    }

    protected void OnDisable()
    {
        Cameras.Remove(this);
        if (currentCamera != null && currentCamera == _camera)
        {
            currentCamera = Cameras.Count > 0 ? Cameras[0]._camera : null;
        }
    }

    /// <summary>
    /// True when a ray from a screen point through a UI camera hits a collider on the
    /// receiving layers; hit is the nearest one.
    /// </summary>
    public static bool Raycast(Vector3 inPos, out RaycastHit hit)
    {
        foreach (UICamera uiCamera in Cameras)
        {
            if (uiCamera._camera == null || !uiCamera.enabled)
            {
                continue;
            }

            Ray ray = uiCamera._camera.ScreenPointToRay(inPos);
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity, uiCamera.eventReceiverMask))
            {
                return true;
            }
        }

        hit = default(RaycastHit);
        return false;
    }

    /// <summary>
    /// Sends an event message (OnClick, OnPress, OnDrag...) to the object's scripts, with obj as
    /// its argument when it has one. Inactive or missing objects get nothing.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return;
        }

        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}
