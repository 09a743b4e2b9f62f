using System.Collections.Generic;
using UnityEngine;

namespace GameLogicScripts.GameVisualManagement.Decals
{
    /// <summary>
    /// Projects a decal onto target meshes. The decal is the unit box of this object's local space
    /// (-0.5..0.5 on each axis, so the transform's scale sets its size) and projects along its
    /// forward axis. CreateDecal cuts the target triangles that face the decal down to that box
    /// and puts the result into this object's MeshFilter, drawn with Material.
    /// </summary>
    public class DecalController : MonoBehaviour
    {
        /// <summary>
        /// The decal's look. Shown through this object's renderer, and read by objects that need
        /// the decal texture, such as a puttied wall hole.
        /// </summary>
        public Material Material;

        /// <summary>
        /// How far the decal is lifted off the surface along the surface normal, in the decal's
        /// local units, so it does not sink into the surface it lies on.
        /// </summary>
        public float PushDistance = 0.001f;

        /// <summary>
        /// Triangles whose normal turns further than this from the decal (in degrees) are left
        /// out, so faces seen from the side or the back get no decal.
        /// </summary>
        [SerializeField] private float _maxAngle = 90f;

        private static readonly Vector3[] ClipPlaneNormals =
        {
            Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back
        };

        /// <summary>
        /// Rebuilds the decal mesh from the given targets in their current world placement; null
        /// entries and targets without a mesh are skipped. The decal object should be placed
        /// before this call. A MeshFilter is added when the object has none.
        /// </summary>
        public void CreateDecal(MeshFilter[] targets)
        {
            var vertices = new List<Vector3>();
            var normals = new List<Vector3>();
            var uvs = new List<Vector2>();
            var triangles = new List<int>();

            if (targets != null)
            {
                Matrix4x4 worldToDecal = transform.worldToLocalMatrix;
                foreach (var target in targets)
                {
                    if (target == null || target.sharedMesh == null)
                        continue;

                    AddTargetMesh(worldToDecal * target.transform.localToWorldMatrix, target.sharedMesh,
                        vertices, normals, uvs, triangles);
                }
            }

            var mesh = new Mesh();
            mesh.name = name + "_decal";
            mesh.vertices = vertices.ToArray();
            mesh.normals = normals.ToArray();
            mesh.uv = uvs.ToArray();
            mesh.triangles = triangles.ToArray();

            var meshFilter = GetComponent<MeshFilter>();
            if (meshFilter == null)
                meshFilter = gameObject.AddComponent<MeshFilter>();
            meshFilter.sharedMesh = mesh;

            var meshRenderer = GetComponent<MeshRenderer>();
            if (meshRenderer != null)
            {
                // Without a material of its own the decal takes the one the renderer already has.
                if (Material == null)
                    Material = meshRenderer.sharedMaterial;
                else
                    meshRenderer.sharedMaterial = Material;
            }
        }

        private void AddTargetMesh(Matrix4x4 targetToDecal, Mesh mesh, List<Vector3> vertices,
            List<Vector3> normals, List<Vector2> uvs, List<int> triangles)
        {
            Vector3[] meshVertices = mesh.vertices;
            int[] meshTriangles = mesh.triangles;

            for (int i = 0; i + 2 < meshTriangles.Length; i += 3)
            {
                Vector3 a = targetToDecal.MultiplyPoint3x4(meshVertices[meshTriangles[i]]);
                Vector3 b = targetToDecal.MultiplyPoint3x4(meshVertices[meshTriangles[i + 1]]);
                Vector3 c = targetToDecal.MultiplyPoint3x4(meshVertices[meshTriangles[i + 2]]);

                Vector3 normal = Vector3.Cross(b - a, c - a);
                if (normal.sqrMagnitude < 1e-12f)
                    continue;
                normal = normal.normalized;

                // The decal looks along +z, so a face it can cover has its normal toward -z.
                if (Vector3.Angle(Vector3.back, normal) > _maxAngle)
                    continue;

                List<Vector3> polygon = ClipToBox(new List<Vector3> {a, b, c});
                if (polygon.Count < 3)
                    continue;

                int first = vertices.Count;
                foreach (Vector3 point in polygon)
                {
                    vertices.Add(point + normal * PushDistance);
                    normals.Add(normal);
                    // The box face maps onto the whole texture: x and y from -0.5..0.5 to 0..1.
                    uvs.Add(new Vector2(point.x + 0.5f, point.y + 0.5f));
                }

                // The clipped polygon is convex, so a fan from its first corner covers it.
                for (int k = 1; k + 1 < polygon.Count; k++)
                {
                    triangles.Add(first);
                    triangles.Add(first + k);
                    triangles.Add(first + k + 1);
                }
            }
        }

        /// <summary>
        /// Cuts a convex polygon by the six faces of the unit box, one face after another, keeping
        /// the part inside.
        /// </summary>
        private static List<Vector3> ClipToBox(List<Vector3> polygon)
        {
            foreach (Vector3 planeNormal in ClipPlaneNormals)
            {
                polygon = ClipByPlane(polygon, planeNormal);
                if (polygon.Count < 3)
                    break;
            }

            return polygon;
        }

        /// <summary>
        /// Keeps the part of the polygon where dot(point, planeNormal) &lt;= 0.5, adding the
        /// crossing points on edges that pass through the plane.
        /// </summary>
        private static List<Vector3> ClipByPlane(List<Vector3> polygon, Vector3 planeNormal)
        {
            var result = new List<Vector3>(polygon.Count + 2);
            for (int i = 0; i < polygon.Count; i++)
            {
                Vector3 current = polygon[i];
                Vector3 next = polygon[(i + 1) % polygon.Count];
                float currentDistance = Vector3.Dot(current, planeNormal) - 0.5f;
                float nextDistance = Vector3.Dot(next, planeNormal) - 0.5f;

                if (currentDistance <= 0f)
                    result.Add(current);

                if ((currentDistance < 0f && nextDistance > 0f) || (currentDistance > 0f && nextDistance < 0f))
                {
                    float t = currentDistance / (currentDistance - nextDistance);
                    result.Add(Vector3.Lerp(current, next, t));
                }
            }

            return result;
        }
    }
}
