// Stand-in for Unity's UnityEngine.Physics (engine not available here): rays and boxes tested against the world boxes of the enabled colliders.
namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;

        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>
        /// Whether queries with QueryTriggerInteraction.UseGlobal hit trigger colliders.
        /// </summary>
        public static bool queriesHitTriggers { get; set; } = true;

        /// <summary>
        /// The nearest collider that the ray enters within maxDistance, among the enabled
        /// colliders on active objects whose layer is in layerMask. Each collider is its world
        /// box (Collider.bounds); a collider whose box holds the ray's origin is not hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastNearest(ray, maxDistance, layerMask, queryTriggerInteraction, null, out hitInfo);
        }

        /// <summary>
        /// Whether a box (center, half sizes, rotation) overlaps the world box of any enabled
        /// collider on an active object whose layer is in layerMask. Boxes that only touch do not
        /// overlap.
        /// </summary>
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var axes = new[] { orientation * Vector3.right, orientation * Vector3.up, orientation * Vector3.forward };
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if (!Selected(collider, layerMask, queryTriggerInteraction))
                    continue;
                var box = collider.bounds;
                if (BoxesOverlap(box.center, box.extents, center, halfExtents, axes))
                    return true;
            }
            return false;
        }

        internal static bool RaycastNearest(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction,
            Collider ignore, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            var found = false;
            var nearest = maxDistance;
            var direction = ray.direction.normalized;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider == ignore || !Selected(collider, layerMask, queryTriggerInteraction))
                    continue;
                float distance;
                Vector3 normal;
                if (!EnterBox(collider.bounds, ray.origin, direction, out distance, out normal))
                    continue;
                if (distance > nearest || (found && distance == nearest))
                    continue;
                nearest = distance;
                hitInfo = new RaycastHit(collider, ray.origin + direction * distance, normal, distance);
                found = true;
            }
            return found;
        }

        private static bool Selected(Collider collider, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            if (!collider.IsLive)
                return false;
            if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                return false;
            if (collider.isTrigger)
            {
                var hitTriggers = queryTriggerInteraction == QueryTriggerInteraction.Collide
                    || (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
                if (!hitTriggers)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Slab test: the distance at which the ray enters the box and the normal of the face it
        /// enters through. False when the box is behind the ray or holds its origin.
        /// </summary>
        private static bool EnterBox(Bounds box, Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            var min = box.min;
            var max = box.max;
            var enter = float.NegativeInfinity;
            var exit = float.PositiveInfinity;
            var enterAxis = -1;
            for (var axis = 0; axis < 3; axis++)
            {
                if (Mathf.Abs(direction[axis]) < 1e-9f)
                {
                    if (origin[axis] < min[axis] || origin[axis] > max[axis])
                        return false;
                    continue;
                }
                var near = (min[axis] - origin[axis]) / direction[axis];
                var far = (max[axis] - origin[axis]) / direction[axis];
                if (near > far)
                {
                    var swap = near;
                    near = far;
                    far = swap;
                }
                if (near > enter)
                {
                    enter = near;
                    enterAxis = axis;
                }
                if (far < exit)
                    exit = far;
                if (enter > exit)
                    return false;
            }
            if (enterAxis < 0 || enter < 0f)
                return false;
            distance = enter;
            var n = Vector3.zero;
            n[enterAxis] = direction[enterAxis] > 0f ? -1f : 1f;
            normal = n;
            return true;
        }

        /// <summary>
        /// Separating-axis test between an axis-aligned box and a rotated box.
        /// </summary>
        private static bool BoxesOverlap(Vector3 aCenter, Vector3 aHalf, Vector3 bCenter, Vector3 bHalf, Vector3[] bAxes)
        {
            var offset = bCenter - aCenter;
            var worldAxes = new[] { Vector3.right, Vector3.up, Vector3.forward };
            foreach (var axis in worldAxes)
                if (Separated(axis, offset, aHalf, bHalf, bAxes))
                    return false;
            foreach (var axis in bAxes)
                if (Separated(axis, offset, aHalf, bHalf, bAxes))
                    return false;
            foreach (var a in worldAxes)
                foreach (var b in bAxes)
                {
                    var axis = Vector3.Cross(a, b);
                    if (axis.sqrMagnitude < 1e-10f)
                        continue;
                    if (Separated(axis.normalized, offset, aHalf, bHalf, bAxes))
                        return false;
                }
            return true;
        }

        private static bool Separated(Vector3 axis, Vector3 offset, Vector3 aHalf, Vector3 bHalf, Vector3[] bAxes)
        {
            var aRadius = aHalf.x * Mathf.Abs(axis.x) + aHalf.y * Mathf.Abs(axis.y) + aHalf.z * Mathf.Abs(axis.z);
            var bRadius = bHalf.x * Mathf.Abs(Vector3.Dot(bAxes[0], axis))
                + bHalf.y * Mathf.Abs(Vector3.Dot(bAxes[1], axis))
                + bHalf.z * Mathf.Abs(Vector3.Dot(bAxes[2], axis));
            return Mathf.Abs(Vector3.Dot(offset, axis)) >= aRadius + bRadius - 1e-5f;
        }
    }
}
