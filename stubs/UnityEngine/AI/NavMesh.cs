// Stand-in for Unity's UnityEngine.AI.NavMesh and NavMeshBuilder (engine not available here): the list of added data and the collection of
// build sources from the scene's colliders or meshes; nothing is baked.
namespace UnityEngine.AI
{
    using System.Collections.Generic;

    public static class NavMesh
    {
        private static readonly Dictionary<int, NavMeshData> Added = new Dictionary<int, NavMeshData>();
        private static int _nextId = 1;

        /// <summary>
        /// The project has one agent type (id 0) at index 0; any other index gives agentTypeID -1.
        /// </summary>
        public static NavMeshBuildSettings GetSettingsByIndex(int index)
        {
            var settings = new NavMeshBuildSettings();
            settings.agentTypeID = index == 0 ? 0 : -1;
            settings.voxelSize = 1f / 6f;
            settings.tileSize = 256;
            return settings;
        }

        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData)
        {
            var instance = new NavMeshDataInstance();
            if (navMeshData == null)
                return instance;
            instance.Id = _nextId++;
            Added[instance.Id] = navMeshData;
            return instance;
        }

        internal static bool IsAdded(int id)
        {
            return Added.ContainsKey(id);
        }

        internal static void RemoveById(int id)
        {
            Added.Remove(id);
        }
    }

    public static class NavMeshBuilder
    {
        /// <summary>
        /// The sources in includedWorldBounds on layers in includedLayerMask: with
        /// PhysicsColliders each enabled collider (box colliders as boxes, mesh colliders as their
        /// mesh, others as their world box), with RenderMeshes each mesh filter's mesh. A markup
        /// whose root is the object or a parent of it leaves the object out (ignoreFromBuild) or
        /// gives it its area (overrideArea); otherwise the area is defaultArea.
        /// </summary>
        public static void CollectSources(Bounds includedWorldBounds, int includedLayerMask, NavMeshCollectGeometry geometry,
            int defaultArea, List<NavMeshBuildMarkup> markups, List<NavMeshBuildSource> results)
        {
            results.Clear();
            if (geometry == NavMeshCollectGeometry.PhysicsColliders)
            {
                foreach (var collider in Object.FindObjectsOfType<Collider>())
                {
                    if (!collider.IsLive || !collider.bounds.Intersects(includedWorldBounds))
                        continue;
                    var source = new NavMeshBuildSource();
                    source.component = collider;
                    var box = collider as BoxCollider;
                    var meshCollider = collider as MeshCollider;
                    var t = collider.transform;
                    if (box != null)
                    {
                        source.shape = NavMeshBuildSourceShape.Box;
                        source.transform = t.localToWorldMatrix * Matrix4x4.TRS(box.center, Quaternion.identity, Vector3.one);
                        source.size = box.size;
                    }
                    else if (meshCollider != null && meshCollider.sharedMesh != null)
                    {
                        source.shape = NavMeshBuildSourceShape.Mesh;
                        source.transform = t.localToWorldMatrix;
                        source.sourceObject = meshCollider.sharedMesh;
                    }
                    else
                    {
                        var bounds = collider.bounds;
                        source.shape = NavMeshBuildSourceShape.Box;
                        source.transform = Matrix4x4.TRS(bounds.center, Quaternion.identity, Vector3.one);
                        source.size = bounds.size;
                    }
                    AddSource(source, includedLayerMask, defaultArea, markups, results);
                }
            }
            else
            {
                foreach (var filter in Object.FindObjectsOfType<MeshFilter>())
                {
                    if (filter.sharedMesh == null)
                        continue;
                    var source = new NavMeshBuildSource();
                    source.component = filter;
                    source.shape = NavMeshBuildSourceShape.Mesh;
                    source.transform = filter.transform.localToWorldMatrix;
                    source.sourceObject = filter.sharedMesh;
                    var local = filter.sharedMesh.bounds;
                    if (!WorldBox(source.transform, local).Intersects(includedWorldBounds))
                        continue;
                    AddSource(source, includedLayerMask, defaultArea, markups, results);
                }
            }
        }

        private static void AddSource(NavMeshBuildSource source, int includedLayerMask, int defaultArea,
            List<NavMeshBuildMarkup> markups, List<NavMeshBuildSource> results)
        {
            var go = source.component.gameObject;
            if ((includedLayerMask & (1 << go.layer)) == 0)
                return;
            source.area = defaultArea;
            if (markups != null)
            {
                // The markup nearest to the object in its parent chain decides.
                for (var t = go.transform; t != null; t = t.parent)
                {
                    var index = markups.FindIndex(m => m.root == t);
                    if (index < 0)
                        continue;
                    var markup = markups[index];
                    if (markup.ignoreFromBuild)
                        return;
                    if (markup.overrideArea)
                        source.area = markup.area;
                    break;
                }
            }
            results.Add(source);
        }

        private static Bounds WorldBox(Matrix4x4 matrix, Bounds local)
        {
            var result = new Bounds(matrix.MultiplyPoint3x4(local.min), Vector3.zero);
            var min = local.min;
            var max = local.max;
            for (var i = 1; i < 8; i++)
                result.Encapsulate(matrix.MultiplyPoint3x4(new Vector3(
                    (i & 1) == 0 ? min.x : max.x,
                    (i & 2) == 0 ? min.y : max.y,
                    (i & 4) == 0 ? min.z : max.z)));
            return result;
        }

        /// <summary>
        /// Records the sources and the bounds in the data; there is no
        /// mesh to bake, so the operation is done at once.
        /// </summary>
        public static AsyncOperation UpdateNavMeshDataAsync(NavMeshData data, NavMeshBuildSettings buildSettings,
            List<NavMeshBuildSource> sources, Bounds localBounds)
        {
            data.sourceBounds = localBounds;
            data.BuiltSources = new List<NavMeshBuildSource>(sources);
            var operation = new AsyncOperation();
            operation.Finish();
            return operation;
        }
    }
}
