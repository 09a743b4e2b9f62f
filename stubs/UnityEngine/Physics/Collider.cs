// Stand-in for Unity's UnityEngine.Collider family (engine not available here): each collider's world-space box for the ray and overlap tests.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        /// <summary>
        /// The world-space axis-aligned box around the collider.
        /// </summary>
        public Bounds bounds
        {
            get { return ComputeBounds(); }
        }

        internal virtual Bounds ComputeBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        /// <summary>
        /// The world box around a local box (center, size) of this collider's transform: the
        /// box of its 8 transformed corners.
        /// </summary>
        internal Bounds TransformLocalBox(Vector3 center, Vector3 size)
        {
            var half = size * 0.5f;
            var t = transform;
            var result = new Bounds(t.TransformPoint(center - half), Vector3.zero);
            for (var i = 1; i < 8; i++)
            {
                var corner = new Vector3(
                    (i & 1) == 0 ? -half.x : half.x,
                    (i & 2) == 0 ? -half.y : half.y,
                    (i & 4) == 0 ? -half.z : half.z);
                result.Encapsulate(t.TransformPoint(center + corner));
            }
            return result;
        }

        /// <summary>
        /// Whether the ray tests see this collider now: enabled, on an active object, not destroyed.
        /// </summary>
        internal bool IsLive
        {
            get { return enabled && !IsDestroyed && gameObject != null && gameObject.activeInHierarchy; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds ComputeBounds()
        {
            return TransformLocalBox(center, size);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        internal override Bounds ComputeBounds()
        {
            var scale = transform.lossyScale;
            var largest = Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius * largest));
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override Bounds ComputeBounds()
        {
            if (sharedMesh == null)
                return base.ComputeBounds();
            var local = sharedMesh.bounds;
            return TransformLocalBox(local.center, local.size);
        }
    }
}
