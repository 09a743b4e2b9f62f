// Stand-in for Unity's UnityEngine.CharacterController (engine not available here): moves its object and stands it on the collider below.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        /// <summary>
        /// How far below the capsule's bottom ground still counts as touched.
        /// </summary>
        public float skinWidth { get; set; } = 0.08f;

        /// <summary>
        /// Whether the last Move ended standing on a collider.
        /// </summary>
        public bool isGrounded { get; private set; }

        /// <summary>
        /// The box around the capsule.
        /// </summary>
        internal override Bounds ComputeBounds()
        {
            var diameter = 2f * radius;
            return TransformLocalBox(center, new Vector3(diameter, Mathf.Max(height, diameter), diameter));
        }

        /// <summary>
        /// Moves the object by the motion. Sideways the move is free (walls are not tested); going
        /// down or level, a ray from the capsule's middle looks for a solid collider under it
        /// within the fall plus skinWidth: when one is found the capsule's bottom is set on it and
        /// isGrounded is true, otherwise the object falls the whole way.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!IsLive)
            {
                Debug.LogError("CharacterController.Move called on inactive controller");
                return;
            }
            var t = transform;
            t.position = t.position + new Vector3(motion.x, 0f, motion.z);
            isGrounded = false;
            if (motion.y > 0f)
            {
                t.position = t.position + new Vector3(0f, motion.y, 0f);
                return;
            }
            var box = bounds;
            var halfHeight = box.extents.y;
            var origin = box.center;
            var reach = halfHeight - motion.y + skinWidth;
            RaycastHit hit;
            if (Physics.RaycastNearest(new Ray(origin, Vector3.down), reach, Physics.AllLayers, QueryTriggerInteraction.Ignore, this, out hit))
            {
                var bottom = origin.y - halfHeight;
                t.position = t.position + new Vector3(0f, hit.point.y - bottom, 0f);
                isGrounded = true;
            }
            else
            {
                t.position = t.position + new Vector3(0f, motion.y, 0f);
            }
        }
    }
}
