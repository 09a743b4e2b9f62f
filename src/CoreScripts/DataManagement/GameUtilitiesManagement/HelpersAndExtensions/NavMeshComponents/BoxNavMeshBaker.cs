/*
 * Builds and rebuilds a runtime NavMesh for a given box of the world from physics colliders,
 * modifier volumes and terrain trees. Initialize creates the NavMeshData and registers it with
 * NavMesh, and the two pool callbacks remove and re-add that registration. Bake starts a coroutine
 * that waits, collects sources for the bounds, then awaits an asynchronous update of the same
 * data. Markups and modifier sources live in static lists shared by every instance; they are
 * filled on the first collection and emptied only by ClearStaticData.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.NavMeshComponents.Scripts;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.ObjectPooling;
using UnityEngine;
using UnityEngine.AI;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.NavMeshComponents
{
    [DefaultExecutionOrder(-102)]
    public class BoxNavMeshBaker : MonoBehaviour, IPoolObject
    {
        /// <summary>
        /// A value of -1 sets every bit, so by default all layers contribute geometry and
        /// modifiers.
        /// </summary>
        public LayerMask LayerMask = new LayerMask { value = -1 };

        /// <summary>
        /// Reused buffer that is refilled on each collection.
        /// </summary>
        private readonly List<NavMeshBuildSource> _sources = new List<NavMeshBuildSource>();
        
        private bool _settingsSet;
        private NavMeshBuildSettings _settings;

        private NavMeshData _navMesh;
        private NavMeshDataInstance _instance;

        public Transform CachedTransform { get; private set; }

        private static List<NavMeshBuildSource> _modifiers;
        private static List<NavMeshBuildMarkup> _markups;

        /// <summary>
        /// After this call, the next collection rebuilds both shared lists from the current scene.
        /// </summary>
        public static void ClearStaticData()
        {
            _modifiers = null;
            _markups = null;
        }

        public void Initialize()
        {
            CachedTransform = transform;
            _navMesh = new NavMeshData();
            AddDataToNavMesh();
        }
        
        /// <summary>
        /// Unregisters the data without discarding it, so OnObjectGetFromPull can register the same
        /// baked data again.
        /// </summary>
        public void OnObjectPulled()
        {
            _instance.Remove();
        }

        public void OnObjectGetFromPull()
        {
            AddDataToNavMesh();
        }

        public Transform GetCachedTransform()
        {
            return CachedTransform;
        }

        /// <summary>
        /// Returns at once; the bake runs as this component's coroutine, so it stops if the
        /// GameObject is deactivated.
        /// </summary>
        public void Bake(Bounds bounds, float delay = 0)
        {
            StartCoroutine(BuildNavMesh(bounds, delay));
        }
        
        public System.Collections.IEnumerator BuildNavMesh(Bounds bounds, float delay = 0)
        {
            // Sources are collected after the delay, so the bake sees the scene as it is then, not
            // as it was when Bake was called.
            yield return new WaitForSeconds(delay);
            // Yielding the AsyncOperation resumes the coroutine only after the update has
            // finished.
            yield return GetBuildNavMeshOperation(bounds);
        }

        public void ManualDestory()
        {
            _instance.Remove();
            Destroy(transform.gameObject);
        }
        
        
        private AsyncOperation GetBuildNavMeshOperation(Bounds bounds)
        {
            CollectSources(bounds);

            // Settings are fetched once per instance and reused for later bakes.
            if (!_settingsSet)
            {
                _settings = GetBuildSettings();
            }

            return NavMeshBuilder.UpdateNavMeshDataAsync(_navMesh, _settings, _sources, bounds);
        }

        private void CollectSources(Bounds bounds)
        {
            if (_markups == null)
            {
                _markups = new List<NavMeshBuildMarkup>();
                foreach (NavMeshModifier m in NavMeshModifier.activeModifiers)
                {
                    // Modifiers whose layer bit is off in the mask are skipped; layer 8, for
                    // example, tests bit 256. The shared lists use the mask of whichever instance
                    // collects first.
                    if ((LayerMask.value & (1 << m.gameObject.layer)) == 0)
                        continue;
                    // Only modifiers that affect agent type 0 become markups.
                    if (!m.AffectsAgentType(0))
                        continue;
                    var markup = new NavMeshBuildMarkup();
                    markup.root = m.transform;
                    markup.overrideArea = m.overrideArea;
                    markup.area = m.area;
                    markup.ignoreFromBuild = m.ignoreFromBuild;
                    _markups.Add(markup);
                }
            }

            if (_modifiers == null)
            {
                _modifiers = new List<NavMeshBuildSource>();

                List<NavMeshModifierVolume> modifiers = NavMeshModifierVolume.activeModifiers;

                for (int i = 0, imax = modifiers.Count; i < imax; ++i)
                {
                    NavMeshModifierVolume mod = modifiers[i];
                    // Each volume becomes a world-space box. Its center is transformed and its
                    // size multiplied by the absolute lossy scale, so size (2,1,2) with scale
                    // (-3,1,1) gives (6,1,2). Rotation is kept and the matrix scale stays at one,
                    // since size already includes it.
                    Vector3 center = mod.transform.TransformPoint(mod.center);
                    var scale = mod.transform.lossyScale;
                    var size = new Vector3(mod.size.x * Mathf.Abs(scale.x), mod.size.y * Mathf.Abs(scale.y),
                        mod.size.z * Mathf.Abs(scale.z));

                    var src = new NavMeshBuildSource();
                    src.shape = NavMeshBuildSourceShape.ModifierBox;
                    src.transform = Matrix4x4.TRS(center, mod.transform.rotation, Vector3.one);
                    src.size = size;
                    src.area = mod.area;
                    _modifiers.Add(src);
                }
                
                // Requires an active terrain. Tree positions are normalized to the terrain, so
                // each is scaled by terrain size and offset by the terrain position; x = 0.5 on a
                // 100-wide terrain at the origin gives x = 50.
                var terrainSize = Terrain.activeTerrain.terrainData.size;
                var terrainPos = Terrain.activeTerrain.GetPosition();
                var treeInstances = Terrain.activeTerrain.terrainData.treeInstances;
                for (int i = 0, imax = treeInstances.Length; i < imax; ++i)
                {
                    var treeInstance = treeInstances[i];

                    var src = new NavMeshBuildSource();
                    src.transform = Matrix4x4.TRS(
                        terrainPos +
                        new Vector3(treeInstance.position.x * terrainSize.x, treeInstance.position.y * terrainSize.y,
                            treeInstance.position.z * terrainSize.z),
                        Quaternion.AngleAxis(treeInstance.rotation, Vector3.up), Vector3.one);
                    // Each tree becomes a unit box in area 1, Unity's built-in Not Walkable area.
                    src.shape = NavMeshBuildSourceShape.Box;
                    src.size = new Vector3(1, 1, 1);
                    src.area = 1;
                    _modifiers.Add(src);
                }
            }

            _sources.Clear();
            // Collects colliders inside the bounds on the mask, giving area 3 to geometry that no
            // markup overrides.
            NavMeshBuilder.CollectSources(bounds, LayerMask, NavMeshCollectGeometry.PhysicsColliders, 3, _markups, _sources);
            // Drops trigger colliders and anything on a GameObject with a NavMeshAgent, so agents
            // are not baked in as obstacles.
            _sources.RemoveAll(x => {
                var ret = false;
                if (x.component != null)
                {
                    var collider = x.component as Collider;
                    if (collider != null)
                    {
                        ret |= collider.isTrigger;
                    }

                    ret |= x.component.gameObject.GetComponent<NavMeshAgent>() != null;
                }
        
                return ret;
            });

            // Cached modifiers are appended after filtering, so every bake includes them whether
            // or not they lie in the bounds; the update's bounds still limit what is built.
            _sources.AddRange(_modifiers);
        }
        
        private NavMeshBuildSettings GetBuildSettings()
        {
            // Uses the agent settings at index 1. An out-of-range index yields agentTypeID -1,
            // which is replaced by agent type 0.
            NavMeshBuildSettings settings = NavMesh.GetSettingsByIndex(1);

            if (settings.agentTypeID == -1)
            {
                settings.agentTypeID = 0;
            }

            settings.overrideVoxelSize = true;
            // Voxels of 0.25 units and tiles of 64 voxels give tiles 16 units wide.
            settings.voxelSize = 0.25f;

            settings.overrideTileSize = true;
            settings.tileSize = 64;

            _settingsSet = true;

            return settings;
        }

        private void AddDataToNavMesh()
        {
            // Keeps the handle so the data can be removed later.
            _instance = NavMesh.AddNavMeshData(_navMesh);
        }
    }
}
