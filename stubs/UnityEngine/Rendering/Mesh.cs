// Stand-in for Unity's UnityEngine.Mesh (engine not available here): vertex, triangle, uv and normal arrays with their bounds.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private int[] _triangles = new int[0];
        private Vector2[] _uv = new Vector2[0];
        private Vector3[] _normals = new Vector3[0];

        public Mesh()
        {
            name = "";
        }

        /// <summary>
        /// A copy of the array, as Unity's is; setting it also recalculates the bounds.
        /// </summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set
            {
                _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        /// <summary>
        /// Three vertex indices per triangle; a copy of the array.
        /// </summary>
        public int[] triangles
        {
            get { return (int[])_triangles.Clone(); }
            set
            {
                var copy = value == null ? new int[0] : (int[])value.Clone();
                if (copy.Length % 3 != 0)
                {
                    Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
                    return;
                }
                foreach (var index in copy)
                    if (index < 0 || index >= _vertices.Length)
                    {
                        Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                        return;
                    }
                _triangles = copy;
            }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])_uv.Clone(); }
            set { _uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])_normals.Clone(); }
            set { _normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        /// <summary>
        /// The box around the vertices in the mesh's own space.
        /// </summary>
        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            var result = new Bounds(_vertices[0], Vector3.zero);
            for (var i = 1; i < _vertices.Length; i++)
                result.Encapsulate(_vertices[i]);
            bounds = result;
        }
    }
}
