// Stand-in for Unity's UnityEngine.AI navigation data types (engine not available here): build inputs and results kept as data; nothing is baked.
namespace UnityEngine.AI
{
    using System.Collections.Generic;

    /// <summary>
    /// The result of a build: here only what it was built from.
    /// </summary>
    public sealed class NavMeshData : Object
    {
        public NavMeshData()
        {
            name = "";
        }

        /// <summary>
        /// The bounds given to the last build.
        /// </summary>
        public Bounds sourceBounds { get; internal set; }

        /// <summary>
        /// The sources given to the last build.
        /// </summary>
        public List<NavMeshBuildSource> BuiltSources { get; internal set; } = new List<NavMeshBuildSource>();
    }

    /// <summary>
    /// The handle that NavMesh.AddNavMeshData gives back.
    /// </summary>
    public struct NavMeshDataInstance
    {
        internal int Id;

        /// <summary>
        /// Whether the data is still added to the navigation system.
        /// </summary>
        public bool valid
        {
            get { return Id != 0 && NavMesh.IsAdded(Id); }
        }

        public void Remove()
        {
            NavMesh.RemoveById(Id);
        }
    }

    public struct NavMeshBuildSettings
    {
        public int agentTypeID { get; set; }

        public bool overrideVoxelSize { get; set; }

        public float voxelSize { get; set; }

        public bool overrideTileSize { get; set; }

        public int tileSize { get; set; }
    }

    public struct NavMeshBuildSource
    {
        public NavMeshBuildSourceShape shape { get; set; }

        public Matrix4x4 transform { get; set; }

        /// <summary>
        /// Box size for Box and ModifierBox shapes.
        /// </summary>
        public Vector3 size { get; set; }

        public int area { get; set; }

        /// <summary>
        /// The mesh of a Mesh shape.
        /// </summary>
        public Object sourceObject { get; set; }

        /// <summary>
        /// The component the source was collected from, or null.
        /// </summary>
        public Component component { get; set; }
    }

    public enum NavMeshBuildSourceShape
    {
        Mesh = 0,
        Terrain = 1,
        Box = 2,
        Sphere = 3,
        Capsule = 4,
        ModifierBox = 5
    }

    public struct NavMeshBuildMarkup
    {
        public bool overrideArea { get; set; }

        public int area { get; set; }

        public bool ignoreFromBuild { get; set; }

        public Transform root { get; set; }
    }

    public enum NavMeshCollectGeometry
    {
        RenderMeshes = 0,
        PhysicsColliders = 1
    }
}
