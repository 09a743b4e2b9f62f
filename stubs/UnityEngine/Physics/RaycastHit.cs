// Stand-in for Unity's UnityEngine.RaycastHit and QueryTriggerInteraction (engine not available here): what a ray hit and where.
namespace UnityEngine
{
    public struct RaycastHit
    {
        private Collider _collider;

        public Vector3 point { get; set; }

        /// <summary>
        /// The outward normal of the face of the hit box.
        /// </summary>
        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider
        {
            get { return _collider; }
        }

        public Transform transform
        {
            get { return _collider != null ? _collider.transform : null; }
        }

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            _collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }
    }

    public enum QueryTriggerInteraction
    {
        /// <summary>Follows Physics.queriesHitTriggers.</summary>
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }
}
