// Stand-in for Unity's UnityEngine.Camera (engine not available here): its projection math for points and rays; renders nothing.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;

        /// <summary>
        /// The part of the screen drawn into, in 0..1 viewport units.
        /// </summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        /// <summary>
        /// The first enabled camera tagged "MainCamera" on an active object, or null.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in FindObjectsOfType<Camera>())
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                        return camera;
                return null;
            }
        }

        public float pixelWidth
        {
            get { return rect.width * Screen.width; }
        }

        public float pixelHeight
        {
            get { return rect.height * Screen.height; }
        }

        public float aspect
        {
            get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; }
        }

        /// <summary>
        /// Screen pixels (origin bottom-left) of a world point; z is its distance in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(ToViewport(position));
        }

        /// <summary>
        /// 0..1 viewport units of a world point; z is its distance in front of the camera.
        /// </summary>
        private Vector3 ToViewport(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfWidth;
            float halfHeight;
            if (orthographic)
            {
                halfHeight = orthographicSize;
                halfWidth = orthographicSize * aspect;
            }
            else
            {
                var depth = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
                halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
                halfWidth = halfHeight * aspect;
            }
            return new Vector3(0.5f + 0.5f * local.x / halfWidth, 0.5f + 0.5f * local.y / halfHeight, local.z);
        }

        /// <summary>
        /// Screen pixels of a viewport point (0..1 units of this camera's rect).
        /// </summary>
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(
                (rect.x + position.x * rect.width) * Screen.width,
                (rect.y + position.y * rect.height) * Screen.height,
                position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var width = pixelWidth;
            var height = pixelHeight;
            return new Vector3(
                width > 0f ? (position.x - rect.x * Screen.width) / width : 0f,
                height > 0f ? (position.y - rect.y * Screen.height) / height : 0f,
                position.z);
        }

        /// <summary>
        /// The ray from the near plane through a viewport point (0..1 units).
        /// </summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            var x = position.x * 2f - 1f;
            var y = position.y * 2f - 1f;
            var rotation = transform.rotation;
            if (orthographic)
            {
                var offset = new Vector3(x * orthographicSize * aspect, y * orthographicSize, nearClipPlane);
                return new Ray(transform.position + rotation * offset, rotation * Vector3.forward);
            }
            var tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var direction = new Vector3(x * tan * aspect, y * tan, 1f);
            return new Ray(transform.position + rotation * (direction * nearClipPlane), (rotation * direction).normalized);
        }

        /// <summary>
        /// The ray from the near plane through a screen pixel.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }

    public enum RenderingPath
    {
        UsePlayerSettings = -1,
        Forward = 1,
        DeferredShading = 3
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }
}
