// Stand-in for Unity's UnityEngine.Terrain and TerrainData (engine not available here): the terrain's size and tree list, kept as data.
namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }

        /// <summary>
        /// The first enabled terrain on an active object, or null when the scene has none.
        /// </summary>
        public static Terrain activeTerrain
        {
            get
            {
                foreach (var terrain in FindObjectsOfType<Terrain>())
                    if (terrain.isActiveAndEnabled)
                        return terrain;
                return null;
            }
        }

        /// <summary>
        /// The world position of the terrain's corner.
        /// </summary>
        public Vector3 GetPosition()
        {
            return transform.position;
        }
    }

    public sealed class TerrainData : Object
    {
        /// <summary>
        /// Width, height and length of the terrain in world units.
        /// </summary>
        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);

        public TreeInstance[] treeInstances { get; set; } = new TreeInstance[0];
    }

    public struct TreeInstance
    {
        /// <summary>
        /// Position inside the terrain, each axis in 0..1 of the terrain size.
        /// </summary>
        public Vector3 position;

        /// <summary>
        /// Rotation about the up axis.
        /// </summary>
        public float rotation;
    }
}
