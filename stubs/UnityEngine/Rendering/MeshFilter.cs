// Stand-in for Unity's UnityEngine.MeshFilter (engine not available here): holds the mesh of its object.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}
