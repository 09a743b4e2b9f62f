/*
 * RoomController groups a room's wall, floor and ceiling controllers, sets them up either fresh
 * through Initialize or from a RoomSaveModel through RestoreFromSaveModel, and gathers their state
 * back into one save model. On a fresh room GenerateDirt scatters dirt decals, wall holes and
 * garbage over the surface meshes at area-weighted random points, and SpawnFurnitureInRoom lays
 * furniture along floor edges or into interior placers. Every spawned dirt spot, hole and garbage
 * item goes into one of three lists, which feed the count getters and the save model. The room
 * subscribes to house events so that objects destroyed elsewhere are dropped from those lists.
 * Initialize or RestoreFromSaveModel must run first, since they subscribe and collect the placers
 * that furniture spawning reads, and ManualDestory unsubscribes and empties the lists.
 */
using System.Collections;
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GameVisualManagement.Decals;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.FurnitureItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.InteriorPlacerItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    /// <summary>
    /// Container for walls, floors, and ceilings that make up a room.
    /// </summary>
    public class RoomController : MonoBehaviour, ISubscriber
    {
        /// <summary>
        /// Room id handed to each spawned dirt spot and garbage item and written as RoomUniqueId
        /// into a newly made save model; nothing here uses it to match rooms.
        /// </summary>
        public string UniqueId;
        /// <summary>
        /// Surface lists; Awake replaces a null list with an empty one. Each surface's UniqueId
        /// ties it to its own save record, and it is the key that dirt and hole records name
        /// through SurfaceId.
        /// </summary>
        public List<WallController> Walls;
        public List<FloorController> Floors;
        public List<CeilingController> Ceilings;
        
        /// <summary>
        /// Null until RestoreFromSaveModel or the first GetSaveModel call; after that the same
        /// instance is refilled on every save.
        /// </summary>
        private RoomSaveModel _saveModel;
        /// <summary>
        /// Filled from the InteriorPlacer components under this room by Initialize or
        /// RestoreFromSaveModel. PlaceFurniture reads it, so one of those must run before a spawn
        /// list with interior placer items is used.
        /// </summary>
        private List<InteriorPlacer> _inRoomPlacers;

        /// <summary>
        /// Densities per square unit of surface area, multiplied by the dirt or garbage coefficient
        /// to get spawn counts; each generator rounds the product in its own way.
        /// </summary>
        private const float MaxDirtPerSquare = 0.4f;
        private const float MaxGarbagePerSquare = 0.09f;
        private const float MaxPhysicsGarbagePerSquare = 0.8f;

        /// <summary>
        /// Live spawned objects of this room. Their counts back the getters, GetSaveModel writes
        /// their records, and ReceiveMessage removes entries when the matching destroy event
        /// arrives.
        /// </summary>
        private readonly List<DirtySpotInteractive> _allDirtySpots = new List<DirtySpotInteractive>();
        private readonly List<BrickHoleInteractive> _allHoles = new List<BrickHoleInteractive>();
        private readonly List<GarbageInteractive> _allGarbages = new List<GarbageInteractive>();

        #region Public API

        /// <summary>
        /// Replaces null surface lists with empty ones so the loops in the other methods can
        /// iterate them without null checks.
        /// </summary>
        private void Awake()
        {
            if(Walls == null)
            {
                Walls = new List<WallController>();
            }
            if(Floors == null)
            {
                Floors = new List<FloorController>();
            }
            if(Ceilings == null)
            {
                Ceilings = new List<CeilingController>();
            }
        }

        /// <summary>
        /// Fresh-room setup: subscribes to house events, clears the dirt and garbage lists,
        /// initializes each surface and links it back to this room, then gives every found
        /// InteriorPlacer the same parent link. Spawning is left to GenerateDirt and
        /// SpawnFurnitureInRoom.
        /// </summary>
        public void Initialize()
        {
            SubscribeToTopics();
            
            _allDirtySpots.Clear();
            _allGarbages.Clear();

            for (int i = 0; i < Walls.Count; i++)
            {
                Walls[i].Initialize();
                Walls[i].SetParentRoom(this);
            }
            for (int i = 0; i < Floors.Count; i++)
            {
                Floors[i].Initialize();
                Floors[i].SetParentRoom(this);
            }
            for (int i = 0; i < Ceilings.Count; i++)
            {
                Ceilings[i].Initialize();
                Ceilings[i].SetParentRoom(this);
            }
            
            // Only active InteriorPlacer components on this object and its children are found,
            // since the includeInactive overload isn't used.
            _inRoomPlacers = new List<InteriorPlacer>(GetComponentsInChildren<InteriorPlacer>());
            for (int i = 0; i < _inRoomPlacers.Count; i++)
            {
                _inRoomPlacers[i].SetParentRoom(this);
            }
        }

        /// <summary>
        /// Restore path. Each surface is matched to its saved record by UniqueId: one with a record
        /// is restored from it, one without is initialized as new, and records naming no surface
        /// are ignored. Placers are then linked, and saved dirt spots, holes and garbage are
        /// rebuilt from their records.
        /// </summary>
        public void RestoreFromSaveModel(RoomSaveModel saveModel)
        {
            SubscribeToTopics();
            // Kept so GetSaveModel refills this same object instead of making a new one;
            // RoomUniqueId therefore stays as it was loaded.
            _saveModel = saveModel;
            
            // Id-to-record map; with duplicate ids the later record overwrites the earlier, so
            // each surface gets at most one record.
            Dictionary<string, WallSaveModel> wallsSaveModels = new Dictionary<string, WallSaveModel>();
            for (int i = 0; i < _saveModel.WallSaveModels.size; i++)
            {
                wallsSaveModels[_saveModel.WallSaveModels[i].UniqueId] = _saveModel.WallSaveModels[i];
            }
            
            for (int i = 0; i < Walls.Count; i++)
            {
                if(wallsSaveModels.ContainsKey(Walls[i].UniqueId))
                {
                    Walls[i].RestoreFromSaveModel(wallsSaveModels[Walls[i].UniqueId]);
                }
                else
                {
                    Walls[i].Initialize();
                }
                
                // Linked on both branches, so restored and newly initialized surfaces alike point
                // back to this room.
                Walls[i].SetParentRoom(this);
            }
            
            Dictionary<string, FloorSaveModel> floorSaveModels = new Dictionary<string, FloorSaveModel>();
            for (int i = 0; i < _saveModel.FloorSaveModels.size; i++)
            {
                floorSaveModels[_saveModel.FloorSaveModels[i].UniqueId] = _saveModel.FloorSaveModels[i];
            }
            
            for (int i = 0; i < Floors.Count; i++)
            {
                if(floorSaveModels.ContainsKey(Floors[i].UniqueId))
                {
                    Floors[i].RestoreFromSaveModel(floorSaveModels[Floors[i].UniqueId]);
                }
                else
                {
                    Floors[i].Initialize();
                }
                
                Floors[i].SetParentRoom(this);
            }
            
            Dictionary<string, CeilingSaveModel> ceilingSaveModels = new Dictionary<string, CeilingSaveModel>();
            for (int i = 0; i < _saveModel.CeilingSaveModels.size; i++)
            {
                ceilingSaveModels[_saveModel.CeilingSaveModels[i].UniqueId] = _saveModel.CeilingSaveModels[i];
            }
            
            for (int i = 0; i < Ceilings.Count; i++)
            {
                if(ceilingSaveModels.ContainsKey(Ceilings[i].UniqueId))
                {
                    Ceilings[i].RestoreFromSaveModel(ceilingSaveModels[Ceilings[i].UniqueId]);
                }
                else
                {
                    Ceilings[i].Initialize();
                }
                
                Ceilings[i].SetParentRoom(this);
            }
            
            _inRoomPlacers = new List<InteriorPlacer>(GetComponentsInChildren<InteriorPlacer>());
            for (int i = 0; i < _inRoomPlacers.Count; i++)
            {
                _inRoomPlacers[i].SetParentRoom(this);
            }
            
            // Dirt records are grouped by SurfaceId so each surface can pull its own list; unlike
            // the surface maps, several records may share one key.
            Dictionary<string, List<DirtySpotSaveModel>> dirtySpotsSaveModels = new Dictionary<string, List<DirtySpotSaveModel>>();
            foreach (DirtySpotSaveModel dirtySpotSaveModel in _saveModel.DirtySpotSaveModels)
            {
                if (false == dirtySpotsSaveModels.ContainsKey(dirtySpotSaveModel.SurfaceId))
                {
                    dirtySpotsSaveModels[dirtySpotSaveModel.SurfaceId] = new List<DirtySpotSaveModel>();
                }

                dirtySpotsSaveModels[dirtySpotSaveModel.SurfaceId].Add(dirtySpotSaveModel);
            }
            
            // Only walls and floors are searched, so dirt records whose SurfaceId names a ceiling
            // or no known surface are not recreated.
            foreach (WallController wallController in Walls)
            {
                if (dirtySpotsSaveModels.ContainsKey(wallController.UniqueId))
                {
                    List<DirtySpotSaveModel> saveModels = dirtySpotsSaveModels[wallController.UniqueId];
                    for (int i = 0, count = saveModels.Count; i < count; i++)
                    {
                        // The decal is projected onto the surface's interactive mesh, whose object
                        // also becomes the parent of the recreated spot.
                        CreateDirtySpot(saveModels[i], wallController.InteractiveSurface.MeshFilter);
                    }
                }
            }
            
            foreach (FloorController floorController in Floors)
            {
                if (dirtySpotsSaveModels.ContainsKey(floorController.UniqueId))
                {
                    List<DirtySpotSaveModel> saveModels = dirtySpotsSaveModels[floorController.UniqueId];
                    for (int i = 0, count = saveModels.Count; i < count; i++)
                    {
                        CreateDirtySpot(saveModels[i], floorController.InteractiveSurface.MeshFilter);
                    }
                }
            }
            
            // Hole records are grouped the same way but only walls are checked, and all holes of
            // one wall are rebuilt together so the wall receives them in a single SetWallHoles
            // call.
            Dictionary<string, List<BrickHoleSaveModel>> holesSaveModels = new Dictionary<string, List<BrickHoleSaveModel>>();
            foreach (BrickHoleSaveModel holeSaveModel in _saveModel.HolesSaveModels)
            {
                if (false == holesSaveModels.ContainsKey(holeSaveModel.SurfaceId))
                {
                    holesSaveModels[holeSaveModel.SurfaceId] = new List<BrickHoleSaveModel>();
                }

                holesSaveModels[holeSaveModel.SurfaceId].Add(holeSaveModel);
            }
            
            foreach (WallController wallController in Walls)
            {
                if (holesSaveModels.ContainsKey(wallController.UniqueId))
                {
                    List<BrickHoleSaveModel> saveModels = holesSaveModels[wallController.UniqueId];
                    CreateWallHoles(saveModels, wallController.InteractiveSurface);
                }
            }
            
            // Garbage records carry no surface id; each item is respawned under the room object at
            // its saved transform.
            for (int i = 0, count = _saveModel.GarbageSaveModels.size; i < count; i++)
            {
                CreateGarbage(_saveModel.GarbageSaveModels[i]);
            }
        }

        /// <summary>
        /// Clears each record list in the cached model and refills it from the current surfaces and
        /// the three spawned-object lists, so objects removed through ReceiveMessage no longer
        /// appear. The same instance is returned on every call, so a caller holding an earlier
        /// result sees it change on the next save.
        /// </summary>
        public RoomSaveModel GetSaveModel()
        {
            // First save of a room that was never restored: a new model is made and stamped with
            // this room's id.
            if(_saveModel == null)
            {
                _saveModel = new RoomSaveModel();
                _saveModel.RoomUniqueId = UniqueId;
            }
            
            _saveModel.WallSaveModels.Clear();
            for (int i = 0; i < Walls.Count; i++)
            {
                _saveModel.WallSaveModels.Add(Walls[i].GetSaveModel());
            }
            
            _saveModel.FloorSaveModels.Clear();
            for (int i = 0; i < Floors.Count; i++)
            {
                _saveModel.FloorSaveModels.Add(Floors[i].GetSaveModel());
            }
            
            _saveModel.CeilingSaveModels.Clear();
            for (int i = 0; i < Ceilings.Count; i++)
            {
                _saveModel.CeilingSaveModels.Add(Ceilings[i].GetSaveModel());
            }
            
            _saveModel.DirtySpotSaveModels.Clear();
            for (int i = 0; i < _allDirtySpots.Count; i++)
            {
                _saveModel.DirtySpotSaveModels.Add(_allDirtySpots[i].GetSaveModel());
            }
            
            _saveModel.HolesSaveModels.Clear();
            for (int i = 0; i < _allHoles.Count; i++)
            {
                _saveModel.HolesSaveModels.Add(_allHoles[i].GetSaveModel());
            }
            
            _saveModel.GarbageSaveModels.Clear(); 
            for (int i = 0; i < _allGarbages.Count; i++)
            {
                _saveModel.GarbageSaveModels.Add(_allGarbages[i].GetSaveModel());
            }

            return _saveModel;
        }
        
        /// <summary>
        /// Unsubscribes from house events and forgets all spawned objects without destroying their
        /// GameObjects; the three count getters read zero afterwards.
        /// </summary>
        public void ManualDestory()
        {
            UnsubscribeFromTopics();
            _allGarbages.Clear();
            _allDirtySpots.Clear();
            _allHoles.Clear();
        }

        /// <summary>
        /// Floors are processed in list order, so earlier floors consume counts first.
        /// </summary>
        public void SpawnFurnitureInRoom(Dictionary<string, int> spawnData)
        {
            // The counts are spent on a copy: the dictionary is the template's own.
            spawnData = new Dictionary<string, int>(spawnData);
            foreach (FloorController floorController in Floors)
            {
                PlaceFurniture(floorController, spawnData);
            }
        }

        /// <summary>
        /// Random fill for a fresh room. The dirt and garbage lists are reset, every wall gets dirt
        /// and, when allowed, a chance of holes, and every floor gets dirt, garbage heaps and loose
        /// garbage objects; ceilings get nothing. A coefficient of zero or less turns off the
        /// matching spawns, though the lists are still cleared.
        /// </summary>
        public void GenerateDirt(string garbageType, float dirtyCoefficient, float garbageCoefficient, bool canSpawnWallHoles)
        {
            _allDirtySpots.Clear();
            _allGarbages.Clear();

            foreach (WallController wallController in Walls)
            {
                GenerateDirtOnMesh(wallController.UniqueId, wallController.InteractiveSurface.MeshFilter, wallController.InteractiveSurface.SurfaceInfo, dirtyCoefficient);
                if (canSpawnWallHoles)
                {
                    CreateWallHolesIfNeeded(wallController.InteractiveSurface, wallController.UniqueId, dirtyCoefficient);
                }
            }
            
            foreach (FloorController floorController in Floors)
            {
                GenerateDirtOnMesh(floorController.UniqueId,floorController.InteractiveSurface.MeshFilter, floorController.InteractiveSurface.SurfaceInfo, dirtyCoefficient);
                // garbageCoefficient drives both heaps and loose items, each with its own density
                // constant.
                GenerateGarbageOnFloor(floorController.InteractiveSurface.MeshFilter, floorController.InteractiveSurface.SurfaceInfo, garbageCoefficient);
                SpawnPhysicsGarbage(floorController.InteractiveSurface.MeshFilter, floorController.InteractiveSurface.SurfaceInfo, garbageCoefficient, garbageType);
            }
            
            // The RoomInitialized event goes out two seconds later; Unity stops a MonoBehaviour's
            // coroutines when its GameObject is deactivated or destroyed, so it is only sent if
            // the room stays active.
            StartCoroutine(SendSaveEventAfterDelay());
        }

        /// <summary>
        /// Applies the item to the first surface whose UniqueId matches, searching walls, then
        /// floors, then ceilings; an unknown id changes nothing.
        /// </summary>
        public void SetSurfaceState(string surfaceId, ItemBase surfaceItem)
        {
            foreach (WallController wallController in Walls)
            {
                if (wallController.UniqueId == surfaceId)
                {
                    wallController.InteractiveSurface.SetState(surfaceItem);
                    return;
                }
            }
            
            foreach (FloorController floorController in Floors)
            {
                if (floorController.UniqueId == surfaceId)
                {
                    floorController.InteractiveSurface.SetState(surfaceItem);
                    return;
                }
            }
            
            foreach (CeilingController ceilingController in Ceilings)
            {
                if (ceilingController.UniqueId == surfaceId)
                {
                    ceilingController.InteractiveSurface.SetState(surfaceItem);
                    return;
                }
            }
        }
        
        /// <summary>
        /// Counts reflect everything spawned minus the objects reported destroyed through
        /// ReceiveMessage.
        /// </summary>
        public int GetGarbageCountInThisRoom()
        {
            return _allGarbages.Count;
        }
        
        public int GetDirtySpotsCountInThisRoom()
        {
            return _allDirtySpots.Count;
        }
        
        public int GetWallHolesCounInThisRoom()
        {
            return _allHoles.Count;
        }

        /// <summary>
        /// Average comfort coefficient of applied surface items. Surfaces holding
        /// ItemBase.ItemBaseNull are logged and left out of the sum but still counted in the
        /// divisor, so they weigh like zero: walls at 0.8 and 0.4 plus one empty floor give 1.2 / 3
        /// = 0.4.
        /// </summary>
        public float GetSurfaceItemsComfort()
        {
            float totalCoeff = 0f;
            foreach (WallController wallController in Walls)
            {
                if(wallController.InteractiveSurface.AppliedItem == ItemBase.ItemBaseNull)
                {
                    Debug.LogWarning(wallController.gameObject.name);
                    continue;
                }
                totalCoeff += wallController.InteractiveSurface.AppliedItem.BaseProperties.ComfortCoefficient;
            }
            
            foreach (FloorController floorController in Floors)
            {
                if(floorController.InteractiveSurface.AppliedItem == ItemBase.ItemBaseNull)
                {
                    Debug.LogWarning(floorController.gameObject.name);
                    continue;
                }
                totalCoeff += floorController.InteractiveSurface.AppliedItem.BaseProperties.ComfortCoefficient;
            }
            
            foreach (CeilingController ceilingController in Ceilings)
            {
                if(ceilingController.InteractiveSurface.AppliedItem == ItemBase.ItemBaseNull)
                {
                    Debug.LogWarning(ceilingController.gameObject.name);
                    continue;
                }
                totalCoeff += ceilingController.InteractiveSurface.AppliedItem.BaseProperties.ComfortCoefficient;
            }

            // With no walls, floors or ceilings the divisor is zero and the float division gives
            // NaN.
            totalCoeff /= (Walls.Count + Floors.Count + Ceilings.Count);

            return totalCoeff;
        }

        #endregion
        
        #region Inner Logic
        
        /// <summary>
        /// Waits two seconds of scaled game time, then publishes RoomInitialized on the house topic
        /// with no payload.
        /// </summary>
        private IEnumerator SendSaveEventAfterDelay()
        {
            yield return new WaitForSeconds(2f);
            EventBus.Instance.Publish(Topic.HouseEvents, new BaseEventBusMessage(Topic.HouseEvents, "RoomInitialized", null));
        }

        /// <summary>
        /// Places garbage heap prefabs on a floor; the third parameter receives the garbage
        /// coefficient from GenerateDirt. Meshes narrower than 2 units along local x or z get none.
        /// The count rounds up: area 20 with coefficient 1 gives ceil(1.8) = 2 heaps, and any
        /// positive area and coefficient give at least 1.
        /// </summary>
        private void GenerateGarbageOnFloor(MeshFilter meshFilter, SurfaceInfo surfaceInfo, float dirtyCoefficient)
        {
            if (dirtyCoefficient <= 0)
            {
                return;
            }
            
            Mesh mesh = meshFilter.sharedMesh;
            Bounds meshBounds = mesh.bounds;
            if (meshBounds.size.x < 2f || meshBounds.size.z < 2f)
            {
                return;
            }

            // GetRandomPointsOnMesh pushes these points at least 1.5 units in from the boundary
            // edges.
            const float boundaryPadding = 1.5f;
            int countPoints = Mathf.CeilToInt(surfaceInfo.Area * MaxGarbagePerSquare * dirtyCoefficient);
            List<PointOnMesh> points = GetRandomPointsOnMesh(mesh, surfaceInfo, boundaryPadding, countPoints);
            Vector3 meshPosition = meshFilter.transform.position;
            
            for (int i = 0, count = points.Count; i < count; i++)
            {
                // Mesh-local point to world space using only the floor's position and rotation;
                // its scale is not applied. The i-th heap is lifted i * 0.001 along the normal, so
                // heaps sit at distinct heights.
                Vector3 position = meshPosition + (meshFilter.transform.rotation * (points[i].Point + (points[i].Normal * 0.001f * i)));
                
                // Heaps are parented to the floor object.
                GameObject garbageObject = AssetResourcesManager.InstantiateFromReferenceScaleSaving("GarbageHeapPrefab", meshFilter.gameObject);
                Transform garbageTransform = garbageObject.transform;
                garbageTransform.position = position;
                // Up follows the surface normal; the yaw then turns the heap about that normal by
                // a whole angle from 0 to 359, since the int overload of Random.Range excludes its
                // top.
                garbageTransform.up = meshFilter.transform.rotation * points[i].Normal;
                garbageTransform.Rotate(Vector3.up, (float)Random.Range(0, 360), Space.Self);

                GarbageInteractive garbageInteractive = garbageObject.GetComponent<GarbageInteractive>();
                garbageInteractive.Initialize("GarbageHeapPrefab", UniqueId);
                _allGarbages.Add(garbageInteractive);
            }
        }

        /// <summary>
        /// Loose garbage objects chosen by garbageType and parented to the room rather than the
        /// floor. The count rounds down with a minimum of 1: area 20 with coefficient 0.5 gives 8,
        /// area 1 with coefficient 0.1 gives floor(0.08) = 0, raised to 1.
        /// </summary>
        private void SpawnPhysicsGarbage(MeshFilter floorMeshFilter, SurfaceInfo floorSurfaceInfo, float dirtyCoefficient, string garbageType)
        {
            if (dirtyCoefficient <= 0)
            {
                return;
            }
            
            int pointCount = Mathf.FloorToInt(floorSurfaceInfo.Area * MaxPhysicsGarbagePerSquare * dirtyCoefficient);
            pointCount = Mathf.Max(1, pointCount);
            // Points are kept 0.6 units in from the floor's boundary edges.
            List<PointOnMesh> points = GetRandomPointsOnMesh(floorMeshFilter.sharedMesh, floorSurfaceInfo, 0.6f, pointCount);
            Vector3 meshPosition = floorMeshFilter.transform.position;
            
            for (int i = 0, count = points.Count; i < count; i++)
            {
                // Each object starts 2 units out from the floor along its normal, converted to
                // world space by position and rotation only.
                Vector3 position = meshPosition + (floorMeshFilter.transform.rotation * (points[i].Point + (points[i].Normal * 2f)));
                // The prefab is drawn per object, so one floor gets a mix.
                string garbagePrefabName = GetPhysicsGarbagePrefabName(garbageType);
                GameObject garbageObject = AssetResourcesManager.InstantiateFromReferenceScaleSaving(garbagePrefabName, gameObject);
                garbageObject.transform.position = position;
                garbageObject.transform.Rotate(Vector3.up, (float)Random.Range(0, 360), Space.Self);
                
                GarbageInteractive garbageInteractive = garbageObject.GetComponent<GarbageInteractive>();
                garbageInteractive.Initialize(garbagePrefabName, UniqueId);
                _allGarbages.Add(garbageInteractive);
            }
        }
        
        /// <summary>
        /// Dirt decals on a wall or floor. The count rounds down with a minimum of 1: area 12 with
        /// coefficient 0.5 gives floor(2.4) = 2 spots. No padding is used, so spots can reach the
        /// mesh edges.
        /// </summary>
        private void GenerateDirtOnMesh(string surfaceId, MeshFilter meshFilter, SurfaceInfo surfaceInfo, float dirtyCoefficient)
        {
            if (dirtyCoefficient <= 0)
            {
                return;
            }
            
            int countPoints = Mathf.FloorToInt(surfaceInfo.Area * MaxDirtPerSquare * dirtyCoefficient);
            countPoints = Mathf.Max(1, countPoints);
            List<PointOnMesh> points = GetRandomPointsOnMesh(meshFilter.sharedMesh, surfaceInfo, 0f, countPoints);
            Vector3 meshPosition = meshFilter.transform.position;
            
            for (int i = 0, count = points.Count; i < count; i++)
            {
                Vector3 position = meshPosition + (meshFilter.transform.rotation * (points[i].Point));
                // The int Range excludes its top, so the prefab number runs 1 to 5.
                string spotPrefabName = $"Dirt{Random.Range(1, 6)}DecalPrefab";
                GameObject dirtyObject = AssetResourcesManager.InstantiateFromReferenceScaleSaving(spotPrefabName, meshFilter.gameObject);
                Transform dirtyTransform = dirtyObject.transform;
                dirtyTransform.position = position;
                // Forward points against the normal, into the surface; a spin about forward and a
                // scale between 0.8 and 1.25 then vary each spot.
                dirtyTransform.forward = meshFilter.transform.rotation * -points[i].Normal;
                dirtyTransform.Rotate(Vector3.forward, (float)Random.Range(0, 360), Space.Self);
                dirtyTransform.localScale = Vector3.one * Random.Range(0.8f, 1.25f);
                
                DecalController decal = dirtyObject.GetComponent<DecalController>();
                // A random PushDistance from 0.001 to 0.002 is set before CreateDecal builds the
                // decal against this single mesh filter.
                decal.PushDistance = Random.Range(0.001f, 0.002f);
                decal.CreateDecal(new []{meshFilter});
                
                DirtySpotInteractive dirtySpotInteractive = dirtyObject.GetComponent<DirtySpotInteractive>();
                dirtySpotInteractive.Initialize(surfaceId, spotPrefabName, UniqueId);
                _allDirtySpots.Add(dirtySpotInteractive);
            }
        }

        /// <summary>
        /// Rolls for holes on one wall with probability equal to the coefficient cubed: 0.5 gives
        /// 0.125, 0.8 gives 0.512, and at 1 or more the roll almost never fails. On success one or
        /// two points are drawn, and a point within 2 units (squared distance under 4) of a hole
        /// already placed in this call is skipped. The wall receives this call's holes through
        /// SetWallHoles, and they are added to _allHoles.
        /// </summary>
        private void CreateWallHolesIfNeeded(InteractiveSurface surface, string uniqueId, float dirtyCoefficient)
        {
            if (dirtyCoefficient <= 0 || Random.value >= Mathf.Pow(dirtyCoefficient, 3))
            {
                return;
            }
            
            int countHoles = Random.Range(1, 3);
            List<PointOnMesh> points = GetRandomPointsOnMesh(surface.MeshFilter.sharedMesh, surface.SurfaceInfo, 0f, countHoles);
            Vector3 meshPosition = surface.transform.position;
            
            List<BrickHoleInteractive> spawnedHoles = new List<BrickHoleInteractive>(points.Count);
            for (int i = 0, count = points.Count; i < count; i++)
            {
                Vector3 position = meshPosition + (surface.transform.rotation * (points[i].Point));
                bool hasSimilarPointNearby = false;
                // Distance is tested only against holes made in this call, not against holes
                // already on the wall.
                for (int j = 0; false == hasSimilarPointNearby && j < spawnedHoles.Count; j++)
                {
                    Vector3 diffVector = spawnedHoles[j].transform.position - position;
                    hasSimilarPointNearby = diffVector.sqrMagnitude < 4f;
                }

                if (hasSimilarPointNearby)
                {
                    continue;
                }
                
                // Random.Range(1, 4) gives WallHole1 to WallHole3.
                string prefabName = $"WallHole{Random.Range(1, 4)}";
                GameObject holeObject = AssetResourcesManager.InstantiateFromReferenceScaleSaving(prefabName, surface.gameObject);
                Transform holeTransform = holeObject.transform;
                holeTransform.position = position;
                holeTransform.forward = surface.transform.rotation * -points[i].Normal;
                
                DecalController decalController = holeObject.GetComponent<DecalController>();
                decalController.PushDistance = Random.Range(0.001f, 0.002f);
                decalController.CreateDecal(new []{surface.MeshFilter});

                BrickHoleInteractive brickHoleInteractive = holeObject.GetComponent<BrickHoleInteractive>();
                // Holes are initialized with the wall's id, whereas dirt and garbage get the room
                // id.
                brickHoleInteractive.Initialize(prefabName, uniqueId);
                spawnedHoles.Add(brickHoleInteractive);
            }
            
            surface.SetWallHoles(spawnedHoles);
            _allHoles.AddRange(spawnedHoles);
        }
        
        /// <summary>
        /// Rebuilds one saved dirt spot on the given mesh. Position is applied in world space,
        /// rotation and scale in local space under the mesh object it is parented to. PushDistance
        /// is drawn again rather than read from the record.
        /// </summary>
        private void CreateDirtySpot(DirtySpotSaveModel saveModel, MeshFilter meshFilter)
        {
            GameObject dirtyObject = AssetResourcesManager.InstantiateFromReferenceScaleSaving(saveModel.PrefabName, meshFilter.gameObject);
            Transform dirtyTransform = dirtyObject.transform;
            dirtyTransform.position = saveModel.Position;
            dirtyTransform.localEulerAngles = saveModel.Rotation;
            dirtyTransform.localScale = saveModel.Scale;
                
            DecalController decal = dirtyObject.GetComponent<DecalController>();
            decal.PushDistance = Random.Range(0.001f, 0.002f);
            decal.CreateDecal(new []{meshFilter});

            DirtySpotInteractive dirtySpotInteractive = dirtyObject.GetComponent<DirtySpotInteractive>();
            dirtySpotInteractive.SetSaveModel(saveModel, UniqueId);
            _allDirtySpots.Add(dirtySpotInteractive);
        }
        
        /// <summary>
        /// Rebuilds all saved holes of one wall with world position and local rotation from the
        /// records, then hands them to the wall in one SetWallHoles call and adds them to
        /// _allHoles.
        /// </summary>
        private void CreateWallHoles(List<BrickHoleSaveModel> saveModels, InteractiveSurface surface)
        {
            List<BrickHoleInteractive> spawnedHoles = new List<BrickHoleInteractive>(saveModels.Count);
            for (int i = 0, count = saveModels.Count; i < count; i++)
            {
                BrickHoleSaveModel saveModel = saveModels[i];
                
                GameObject holeObject = AssetResourcesManager.InstantiateFromReferenceScaleSaving(saveModel.PrefabName, surface.gameObject);
                Transform holeTransform = holeObject.transform;
                holeTransform.position = saveModel.Position;
                holeTransform.localEulerAngles = saveModel.Rotation;
                
                DecalController decalController = holeObject.GetComponent<DecalController>();
                decalController.PushDistance = Random.Range(0.001f, 0.002f);
                decalController.CreateDecal(new []{surface.MeshFilter});

                BrickHoleInteractive brickHoleInteractive = holeObject.GetComponent<BrickHoleInteractive>();
                brickHoleInteractive.SetSaveModel(saveModel);
                spawnedHoles.Add(brickHoleInteractive);
            }
            
            surface.SetWallHoles(spawnedHoles);
            _allHoles.AddRange(spawnedHoles);
        }

        /// <summary>
        /// Rebuilds one garbage item under the room object; unlike dirt and holes, its rotation is
        /// applied as world Euler angles.
        /// </summary>
        private void CreateGarbage(GarbageSaveModel saveModel)
        {
            GameObject garbageObject = AssetResourcesManager.InstantiateFromReferenceScaleSaving(saveModel.PrefabName, gameObject);
            garbageObject.transform.position = saveModel.Position;
            garbageObject.transform.eulerAngles = saveModel.Rotation;

            GarbageInteractive garbageInteractive = garbageObject.GetComponent<GarbageInteractive>();
            garbageInteractive.SetSaveModel(saveModel, UniqueId);
            _allGarbages.Add(garbageInteractive);
        }

        /// <summary>
        /// Spawns one floor's share. Interior placer items take the first free matching placer;
        /// surface-placing and wall furniture items are skipped while their count is still spent;
        /// everything else is floor furniture. A pooled template is slid along every boundary edge
        /// at least as long as the item's width, each spot passing CanPlaceHere is collected, one
        /// is placed at random, and the template returns to the pool.
        /// </summary>
        private void PlaceFurniture(FloorController floor, Dictionary<string, int> spawnList)
        {
            Mesh floorMesh = floor.InteractiveSurface.MeshFilter.sharedMesh;
            Transform floorTransform = floor.transform;
            // Key snapshot so the dictionary's values can be changed inside the loop.
            List<string> ids = new List<string>(spawnList.Keys);
            const float sizeCheckPadding = 0.1f;
            // Candidate spots for the current item only; cleared before each item.
            BetterList<PlacePositionData> posList = new BetterList<PlacePositionData>();
            SurfaceInfo floorInfo = floor.InteractiveSurface.SurfaceInfo;
            bool placedInterior = false;
            
            // Each pass spends one unit of the current id's count. An id is removed when its count
            // is used up or is not positive, so the loop always ends. The caller's spawnList is
            // decremented in place, so the next floor gets only what is left.
            while (ids.Count > 0)
            {
                string entityId = ids[0];
                int newItemCount;
                if (spawnList.ContainsKey(entityId) && spawnList[entityId] > 0)
                {
                    newItemCount = spawnList[entityId] - 1;
                    spawnList[entityId] = newItemCount;
                    if (newItemCount <= 0)
                    {
                        ids.Remove(entityId);
                    }
                }
                else
                {
                    ids.Remove(entityId);
                    continue;
                }

                ItemBase item = ItemBasePool.Instance.GetItem(entityId);
                if (item.BaseProperties.ItemControllerType == "interior_placer_item_controller")
                {
                    for (int i = 0; i < _inRoomPlacers.Count; i++)
                    {
                        InteriorPlacer interiorPlacer = _inRoomPlacers[i];
                        // When no matching placer is free, the unit is spent with nothing placed.
                        if (interiorPlacer.IsPlacerForItem(item) && interiorPlacer.IsFree())
                        {
                            interiorPlacer.PlaceItemHere(item, false);
                            placedInterior = true;
                            break;
                        }
                    }
                    continue;
                }
                else if(item.BaseProperties.ItemControllerType == "surface_placing_item_controller")
                {
                    continue;
                }
                else if(item.BaseProperties.ItemControllerType == "wall_furniture_item_controller")
                {
                    continue;
                }

                // Template from the object pool, or a new instance when the pool has none.
                FurnitureItemTemplateController furnitureTemplate = GetFurnitureTemplate(item);
                furnitureTemplate.SetSelectedItem(item);

                Bounds furnitureBounds = furnitureTemplate.Bounds;
                posList.Clear();

                for (int i = 0, count = floorInfo.BoundaryEdges.Count; i < count; i++)
                {
                    EdgeHelpers.Edge edge = floorInfo.BoundaryEdges[i];

                    // Mesh vertices to world space with the floor's position and rotation; scale
                    // is not applied.
                    Vector3 edgeStart = floorTransform.position + floorTransform.rotation * floorMesh.vertices[edge.Start];
                    Vector3 edgeEnd = floorTransform.position + floorTransform.rotation * floorMesh.vertices[edge.End];
                    Vector3 edgeDirection = edgeEnd - edgeStart;
                    float edgeLength = edgeDirection.magnitude;
                    // Edges shorter than the furniture's width along local x are skipped.
                    if (edgeLength < furnitureBounds.size.x)
                    {
                        continue;
                    }
                    
                    edgeDirection = edgeDirection.normalized;
                    // Facing is the y Euler angle of the rotation from Vector3.left to the edge,
                    // rounded up to a whole degree and then down to a multiple of 15: 97.3 becomes
                    // 98, then 98 - 8 = 90.
                    Quaternion rotationFromEdgeToDefualt = Quaternion.FromToRotation(Vector3.left, edgeDirection);
                    int angleStep = Mathf.CeilToInt(rotationFromEdgeToDefualt.eulerAngles.y);
                    angleStep -= angleStep % 15;
                    furnitureTemplate.SetRotationAngle(angleStep);

                    // First try spot: from the edge start, moved along the template's forward by
                    // half its depth plus 0.1 and back along its right by half its width plus 0.1,
                    // so the box starts clear of the edge corner; its height is then set to the
                    // edge's height.
                    Vector3 startPoint = edgeStart + furnitureTemplate.GetCachedTransform().forward * (furnitureBounds.extents.z + sizeCheckPadding) - furnitureTemplate.GetCachedTransform().right * (furnitureBounds.extents.x + sizeCheckPadding);
                    startPoint.y = edgeStart.y;
                    const float positionDistance = 0.1f;
                    // Tries are 0.1 apart along the edge: a 4-unit edge and a 1-unit-wide item
                    // give about (4 - 1 - 0.2) / 0.1, roughly 28 tries. An edge only just as long
                    // as the width gives a zero or negative count and no tries.
                    int count2 = Mathf.FloorToInt((edgeLength - furnitureBounds.size.x - sizeCheckPadding * 2f) / positionDistance);
                    for (int i2 = 0; i2 < count2; i2++)
                    {
                        furnitureTemplate.transform.position = startPoint + edgeDirection * positionDistance * i2;
                        
                        if (furnitureTemplate.CanPlaceHere())
                        {
                            // Each candidate keeps its edge's snapped angle so the chosen one is
                            // turned back to that facing.
                            posList.Add(new PlacePositionData(furnitureTemplate.transform.position, angleStep));
                        }
                    }
                }

                // With no candidate the item is not placed, but its count is already spent.
                if (posList.size > 0)
                {
                    // Uniform pick across the candidates of all edges, so longer edges, holding
                    // more candidates, win more often.
                    int newPosId = Random.Range(0, posList.size);
                    PlacePositionData pos = posList[newPosId];
                    furnitureTemplate.transform.position = pos.Position;
                    furnitureTemplate.SetRotationAngle(pos.Rotation);
                    furnitureTemplate.PlaceFree();
                }
                
                // The template always returns to the pool under its prefab name, ready for the
                // next unit.
                PushModelToPull(item, furnitureTemplate);
            }

            // One InteriorPlacerUpdateEvents message per floor, sent only if this floor's pass
            // filled at least one placer.
            if (placedInterior)
            {
                EventBus.Instance.Publish(Topic.InteriorPlacerUpdateEvents, new BaseEventBusMessage(Topic.InteriorPlacerUpdateEvents, "room_initialized", null));
            }
        }

        /// <summary>
        /// Pops a pooled template keyed by the item's template prefab name; a pooled object of
        /// another type becomes null through the as-cast and a new one is made. Only a new instance
        /// gets Initialize and OnObjectGetFromPull here; pooled ones are used as they come.
        /// </summary>
        private FurnitureItemTemplateController GetFurnitureTemplate(ItemBase item)
        {
            FurnitureItemTemplateController furnitureTemplate = LevelManager.Instance.ObjectPoolController.Pop(item.PrefabsProperties.TemplatePrefab) as FurnitureItemTemplateController;
            if (furnitureTemplate == null)
            {
                GameObject templateObject = AssetResourcesManager.InstantiateFromReferenceScaleSaving(item.PrefabsProperties.TemplatePrefab);
                furnitureTemplate = templateObject.GetComponent<FurnitureItemTemplateController>();
                furnitureTemplate.Initialize();
                furnitureTemplate.OnObjectGetFromPull();
            }
            return furnitureTemplate;
        }

        private void PushModelToPull(ItemBase item, FurnitureItemTemplateController template)
        {
            LevelManager.Instance.ObjectPoolController.Push(item.PrefabsProperties.TemplatePrefab, template);
        }
        
        #endregion
        
        #region EventBus
        
        /// <summary>
        /// Keeps the three lists in step with objects destroyed elsewhere: DestroyGarbage,
        /// DestroyDirtySpot and HoleDestroy on the house topic remove the object in CustomData if
        /// this room holds it. The explicit casts throw when CustomData holds another type; a null
        /// payload passes the cast and is ignored. Objects of other rooms fail the Contains check
        /// and change nothing.
        /// </summary>
        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.HouseEvents)
            {
                if (baseMessage.MessageName == "DestroyGarbage")
                {
                    GarbageInteractive garbage = (GarbageInteractive)baseMessage.CustomData;
                    if (garbage != null && _allGarbages.Contains(garbage))
                    {
                        _allGarbages.Remove(garbage);
                    }
                }                
                else if (baseMessage.MessageName == "DestroyDirtySpot")
                {
                    DirtySpotInteractive dirtySpot = (DirtySpotInteractive)baseMessage.CustomData;
                    if (dirtySpot != null && _allDirtySpots.Contains(dirtySpot))
                    {
                        _allDirtySpots.Remove(dirtySpot);
                    }
                }
                else if (baseMessage.MessageName == "HoleDestroy")
                {
                    BrickHoleInteractive hole = (BrickHoleInteractive)baseMessage.CustomData;
                    if (hole != null && _allHoles.Contains(hole))
                    {
                        _allHoles.Remove(hole);
                    }
                }
            }
            
        }
        
        /// <summary>
        /// Called by both Initialize and RestoreFromSaveModel; ManualDestory undoes it.
        /// </summary>
        private void SubscribeToTopics()
        {
            EventBus.Instance.Subscribe(Topic.HouseEvents, this);
        }

        private void UnsubscribeFromTopics()
        {
            EventBus.Instance.Unsubscribe(Topic.HouseEvents, this);
        }
        
        #endregion
        
        #region Helper Functions
        
        /// <summary>
        /// Draws up to countPoints points, in mesh-local space, spread evenly by area. A value in
        /// [0, Area] is matched to the first CumulativeSizes entry that reaches it, so triangle j,
        /// with corners from triangles[3j..3j+2], is hit in proportion to its area; this needs
        /// Sizes and CumulativeSizes to list triangles in index order. If no entry reaches the
        /// value the point is dropped, so the result may hold fewer points than asked.
        /// </summary>
        private List<PointOnMesh> GetRandomPointsOnMesh(Mesh mesh, SurfaceInfo surfaceInfo, float boundaryPadding, int countPoints)
        {
            List<PointOnMesh> spawnPoints = new List<PointOnMesh>();
            for (int i = 0; i < countPoints; i++)
            {
                float pointValue = Random.value * surfaceInfo.Area;

                int locationIndex = -1;
                for (int j = 0, count = surfaceInfo.Sizes.Length; j < count; j++)
                {
                    if (pointValue <= surfaceInfo.CumulativeSizes[j])
                    {
                        locationIndex = j;
                        break;
                    }
                }

                if (locationIndex == -1)
                {
                    continue;
                }

                Vector3 p1 = mesh.vertices[mesh.triangles[locationIndex * 3]];
                Vector3 p2 = mesh.vertices[mesh.triangles[locationIndex * 3 + 1]];
                Vector3 p3 = mesh.vertices[mesh.triangles[locationIndex * 3 + 2]];

                float r = Random.value;
                float s = Random.value;

                // r + s >= 1 lies outside the triangle, so both are mirrored back in, keeping the
                // spread uniform: r = 0.7, s = 0.6 becomes 0.3 and 0.4.
                if (r + s >= 1)
                {
                    r = 1 - r;
                    s = 1 - s;
                }

                Vector3 differenceP2P1 = p2 - p1;
                Vector3 differenceP3P1 = p3 - p1;
                Vector3 randomPoint = p1 + r * differenceP2P1 + s * differenceP3P1;
                // The first corner's vertex normal is the fallback; when all three corners differ,
                // the cross product of the two edges replaces it, its sign set by the triangle's
                // winding.
                Vector3 normal = mesh.normals[mesh.triangles[locationIndex * 3]];
                
                if (p1 != p2 && p1 != p3 && p2 != p3)
                {
                    Vector3 normalAxis = Vector3.Cross(differenceP2P1, differenceP3P1);
                    normal = normalAxis.normalized;
                }
                
                // Padding is positive only for the floor garbage calls. For each boundary edge the
                // point is projected onto the segment and the edge is turned -90 degrees about the
                // normal. The edge counts only when the offset to the projection lines up with
                // that turned edge by its y Euler angle, or the cross product of edge and offset
                // is near zero; then a point closer than the padding moves against the turned edge
                // by the shortfall, e.g. padding 1.5 at distance 0.5 moves it 1.0.
                if (boundaryPadding > 0)
                {
                    for (int j = 0, count = surfaceInfo.BoundaryEdges.Count; j < count; j++)
                    {
                        EdgeHelpers.Edge edge = surfaceInfo.BoundaryEdges[j];
                        Vector3 start = mesh.vertices[edge.Start];
                        Vector3 end = mesh.vertices[edge.End];

                        Vector3 edge0 = end - start;
                        Vector3 toPoint = ProjectPointLine(randomPoint, start, end) - randomPoint;
                        
                        Vector3 rotatedEdge = Quaternion.AngleAxis(-90, normal) * edge0;
                        
                        float distToPoint = toPoint.magnitude;
                        Vector3 crossResult = Vector3.Cross(edge0, toPoint);
                        float angleCheck = Quaternion.FromToRotation(toPoint, rotatedEdge).eulerAngles.y;

                        if (Mathf.Abs(angleCheck) > 0.01f && crossResult.sqrMagnitude > 0.01f)
                        {
                            continue;
                        }
                                
                        if (distToPoint < boundaryPadding)
                        {
                            randomPoint -= rotatedEdge.normalized * (boundaryPadding - distToPoint);
                        }
                    }
                }

                spawnPoints.Add(new PointOnMesh(randomPoint, normal));
            }
            
            return spawnPoints;
        }

        /// <summary>
        /// Closest point on the segment: start (0,0,0), end (4,0,0) and point (6,0,1) give a dot of
        /// 6 clamped to 4, so (4,0,0); point (2,0,3) gives (2,0,0). A segment shorter than 1e-6
        /// returns essentially lineStart.
        /// </summary>
        private Vector3 ProjectPointLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
        {
            Vector3 rhs = point - lineStart;
            Vector3 vector3_2 = lineEnd - lineStart;
            float magnitude = vector3_2.magnitude;
            Vector3 lhs = vector3_2;
            if (magnitude > 1E-06f)
                lhs /= magnitude;
            float num = Mathf.Clamp(Vector3.Dot(lhs, rhs), 0.0f, magnitude);
            return lineStart + lhs * num;
        }
        
        /// <summary>
        /// One candidate furniture pose: world position and the angle snapped to 15 degrees.
        /// </summary>
        private struct PlacePositionData
        {
            public readonly Vector3 Position;
            public readonly float Rotation;
            
            public PlacePositionData(Vector3 position, float rotation)
            {
                Position = position;
                Rotation = rotation;
            }
        }
        
        /// <summary>
        /// Sampled point and its normal, both in mesh-local space; callers rotate and offset them
        /// into world space.
        /// </summary>
        private struct PointOnMesh
        {
            public Vector3 Point;
            public Vector3 Normal;

            public PointOnMesh(Vector3 point, Vector3 normal)
            {
                Point = point;
                Normal = normal;
            }
        }
        
        /// <summary>
        /// Only "car_service_garbage" selects the car service set; any other value, null included,
        /// gets the living room set.
        /// </summary>
        private string GetPhysicsGarbagePrefabName(string garbageType)
        {
            switch (garbageType)
            {
                case "car_service_garbage":
                    return GetCarServicePhysicsGarbagePrefabName();
                default:
                    return GetLiveRoomPhysicsGarbagePrefabName();
            }
        }
        
        /// <summary>
        /// Four equally likely kinds; numbered prefabs use the int Range's half-open span, so
        /// bottles run 1 to 6 and cardboard boxes 1 to 2.
        /// </summary>
        private string GetLiveRoomPhysicsGarbagePrefabName()
        {
            switch(Random.Range(0, 4))
            {
                case 0:
                    return "GarbageBoxPizzaPrefab";
                case 1:
                    return $"GarbageGlassBottle{Random.Range(1, 7)}Prefab";
                case 2:
                    return $"GarbageCardboardBox{Random.Range(1, 3)}Prefab";
                case 3:
                default:
                    return "GarbageBagePrefab";
            }
        }
        
        /// <summary>
        /// Seven equally likely kinds; cardboard box and barrel numbers run 1 to 2.
        /// </summary>
        private string GetCarServicePhysicsGarbagePrefabName()
        {
            switch (Random.Range(0, 7))
            {
                case 0:
                    return "GarbageGearBoxPrefab";
                case 1:
                    return "GarbageCarShockAbsorberPrefab";
                case 2:
                    return $"GarbageCardboardBox{Random.Range(1, 3)}Prefab";
                case 3:
                    return "GarbageCardanShaftPrefab";
                case 4:
                    return "GarbageBusPrefab";
                case 5:
                    return $"GarbageBarrel{Random.Range(1, 3)}Prefab";
                case 6:
                default:
                    return "GarbageBagePrefab";
            }
        }

        #endregion
    }
}
