/*
 * Scene component that owns every room and outside space in the loaded location, along with their
 * save state. Initialize collects all active RoomController and OutsideSpaceController objects,
 * subscribes to house events and registers with the scene component saver. RestoreFromSaveData
 * must follow: it rebuilds each object from saved JSON or, when nothing is saved, initializes
 * defaults from the current house or work quest templates. House event messages set a dirty flag,
 * and GetSaveData serializes the live objects into the JSON the restore path parses.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.SaveLoadManagement;
using CoreScripts.DataManagement.SaveLoadManagement.SaveSystem;
using GameLogicScripts.GameDataManagement.TemplateSystem;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public class HouseManager : MonoBehaviour, ISavingGameLocationComponent, ISubscriber
    {
        /// <summary>
        /// Filled once in Initialize, so objects created afterwards are not tracked. Restore, save
        /// and teardown all iterate it.
        /// </summary>
        private List<RoomController> _allRooms;

        private List<OutsideSpaceController> _allOutsideSpace;

        private HouseManagerSaveModel _saveModel;

        /// <summary>
        /// This class only ever sets it to true; clearing it is left to callers of SetDirty.
        /// </summary>
        private bool _isDirty;

        public void Initialize()
        {
            SubscribeToTopics();
            // FindObjectsOfType returns only active objects, so inactive rooms are neither
            // restored nor saved.
            _allRooms = new List<RoomController>(FindObjectsOfType<RoomController>());
            _allOutsideSpace = new List<OutsideSpaceController>(FindObjectsOfType<OutsideSpaceController>());

            SaveLoadManager.Instance.SceneComponentSaver.AddComponentToSaveList(this);
        }

        /// <summary>
        /// Every room and outside space is initialized first; then the current location's room
        /// templates set surfaces, furniture and dirt. A template applies only to the first room
        /// whose UniqueId equals its RoomId. Rooms without a template keep their initialized state,
        /// and locations other than a realty house or work only get initialization.
        /// </summary>
        private void InitializeDefaults()
        {
            foreach (var room in _allRooms)
            {
                room.Initialize();
            }

            foreach (var outsideSpaceController in _allOutsideSpace)
            {
                outsideSpaceController.Initialize();
            }

            var currentLocationManager = GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager;
            if (currentLocationManager.CurrentLocationType == LocationType.RealtyHouse)
            {
                var currentHouse = currentLocationManager.PlayerRealtyController.GetCurrentPlayerHouse();

                // For a realty house, templates come from the player's current house.
                var roomTemplates = currentHouse.GetTemplate().RoomTemplates;
                
                foreach (var roomTemplate in roomTemplates)
                {
                    foreach (var room in _allRooms)
                    {
                        if (roomTemplate.RoomId == room.UniqueId)
                        {
                            foreach (var kvp in roomTemplate.SurfaceTemplates)
                            {
                                // Each surface key receives the item the template assigns to it.
                                room.SetSurfaceState(kvp.Key, kvp.Value.SurfaceItem);
                            }
                            
                            room.SpawnFurnitureInRoom(roomTemplate.Furniture);


                            room.GenerateDirt(roomTemplate.GarbageType, roomTemplate.RoomDirt, roomTemplate.RoomGarbage,
                                roomTemplate.CanCreateWallHoles);
                            
                            break;
                        }
                    }
                }

            }
            else if (currentLocationManager.CurrentLocationType == LocationType.Work)
            {
                var currentQuest = currentLocationManager.PlayerQuestManager.CurrentQuest;
                // For a work location, templates come from the current quest; the RoomId sits on
                // the wrapper and the room data one level deeper in RoomTemplate.
                var roomTemplates = currentQuest.QuestTemplate.RoomTemplates;
                
                foreach (var roomTemplate in roomTemplates)
                {
                    foreach (var room in _allRooms)
                    {
                        if (roomTemplate.RoomId == room.UniqueId)
                        {
                            foreach (var kvp in roomTemplate.RoomTemplate.SurfaceTemplates)
                            {
                                room.SetSurfaceState(kvp.Key, kvp.Value.SurfaceItem);
                            }

                            room.SpawnFurnitureInRoom(roomTemplate.RoomTemplate.Furniture);

                            
                            room.GenerateDirt(roomTemplate.RoomTemplate.GarbageType, roomTemplate.RoomTemplate.RoomDirt, roomTemplate.RoomTemplate.RoomGarbage,
                                roomTemplate.RoomTemplate.CanCreateWallHoles);
                            
                            break;
                        }
                    }
                }

            }

            DestroyNoPlaceZones();
            
            // Marks the freshly generated state for saving.
            SetDirty(true);
        }

        /// <summary>
        /// Unsubscribing and leaving the save list happen before the rooms are torn down, so house
        /// events raised during teardown no longer reach this manager.
        /// </summary>
        public void ManualDestroy()
        {
            UnsubscribeFromTopics();
            SaveLoadManager.Instance.SceneComponentSaver.RemoveComponentFromSaveList(this);
            for (int i = _allRooms.Count - 1; i >= 0; i--)
            {
                _allRooms[i].ManualDestory();
            }

            for (int i = _allOutsideSpace.Count - 1; i >= 0; i--)
            {
                _allOutsideSpace[i].ManualDestory();
            }
            
            _allRooms.Clear();

            Destroy(gameObject);
        }

        /// <summary>
        /// Expects Initialize to have run, since it reads the lists built there. An empty or
        /// missing save string falls back to InitializeDefaults. Otherwise each room or outside
        /// space with a saved entry is restored from it, and one without an entry is only
        /// initialized, with no template applied.
        /// </summary>
        public void RestoreFromSaveData()
        {
            var saveData = SaveLoadManager.Instance.SceneComponentSaver.GetGameLocationComponent(this);
            if (string.IsNullOrEmpty(saveData) == false)
            {
                _saveModel = new HouseManagerSaveModel(new JSONObject(saveData));

                // No-place zones are removed on both the restore path and the default path.
                DestroyNoPlaceZones();
                
                var saveDataRooms = new Dictionary<string, RoomSaveModel>();
                
                foreach (var roomModel in _saveModel.RoomSaveModels)
                {
                    // Indexed assignment lets a later entry with a repeated id replace an earlier
                    // one instead of throwing.
                    saveDataRooms[roomModel.RoomUniqueId] = roomModel;
                }

                foreach (var room in _allRooms)
                {
                    if (saveDataRooms.ContainsKey(room.UniqueId))
                    {
                        room.RestoreFromSaveModel(saveDataRooms[room.UniqueId]);
                    }
                    else
                    {
                        room.Initialize();
                    }
                }

                var saveDataOutsideSpaces = new Dictionary<string, OutsideSpaceSaveModel>();

                foreach (var outsideSpaceModel in _saveModel.OutsideSpaceSaveModels)
                {
                    saveDataOutsideSpaces[outsideSpaceModel.UniqueId] = outsideSpaceModel;
                }

                foreach (var outsideSpace in _allOutsideSpace)
                {
                    if (saveDataOutsideSpaces.ContainsKey(outsideSpace.UniqueId))
                    {
                        outsideSpace.RestoreFromSaveModel(saveDataOutsideSpaces[outsideSpace.UniqueId]);
                    }
                    else
                    {
                        outsideSpace.Initialize();
                    }
                }
            }
            else
            {
                InitializeDefaults();
            }
        }

        /// <summary>
        /// Reuses one model instance and rebuilds both lists from the live objects on every call,
        /// so the result reflects current state in list order.
        /// </summary>
        private HouseManagerSaveModel GetSaveModel()
        {
            if (_saveModel == null)
            {
                _saveModel = new HouseManagerSaveModel();
            }

            _saveModel.RoomSaveModels.Clear();
            for (int i = 0, imax = _allRooms.Count; i < imax; ++i)
            {
                _saveModel.RoomSaveModels.Add(_allRooms[i].GetSaveModel());
            }

            _saveModel.OutsideSpaceSaveModels.Clear();
            for (int i = 0, imax = _allOutsideSpace.Count; i < imax; ++i)
            {
                _saveModel.OutsideSpaceSaveModels.Add(_allOutsideSpace[i].GetSaveModel());
            }

            return _saveModel;
        }

        public string GetComponentName()
        {
            return "house_manager";
        }

        /// <summary>
        /// Produces the JSON text that RestoreFromSaveData parses back through
        /// HouseManagerSaveModel.
        /// </summary>
        public string GetSaveData()
        {
            return GetSaveModel().GetSerializedJson().ToString();
        }

        public bool IsDirty()
        {
            return _isDirty;
        }

        public void SetDirty(bool isDirty)
        {
            _isDirty = isDirty;
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            // Any listed change marks the house for saving; other names and types are ignored.
            if (baseMessage.MessageType == Topic.HouseEvents)
            {
                if (baseMessage.MessageName == "DestroyGarbage" || baseMessage.MessageName == "DestroyDirtySpot" ||
                    baseMessage.MessageName == "HoleClosed" ||
                    baseMessage.MessageName == "SurfaceChanged" ||
                    baseMessage.MessageName == "HoleDestroy" ||
                    baseMessage.MessageName == "RoomInitialized")
                {
                    SetDirty(true);
                }
            }
        }
        
        private void SubscribeToTopics()
        {
            EventBus.Instance.Subscribe(Topic.HouseEvents, this);
        }

        private void UnsubscribeFromTopics()
        {
            EventBus.Instance.Unsubscribe(Topic.HouseEvents, this);
        }        
        
        /// <summary>
        /// Linear search that returns the first room with the id, or null when none matches.
        /// </summary>
        public RoomController GetRoom(string id)
        {
            foreach (var room in _allRooms)
            {
                if (room.UniqueId == id)
                {
                    return room;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the internal list itself, so a caller's changes alter what this manager restores
        /// and saves.
        /// </summary>
        public List<RoomController> GetAllRooms()
        {
            return _allRooms;
        }

        /// <summary>
        /// Destroys each zone's whole GameObject, not just the component; Unity's Destroy completes
        /// at the end of the frame.
        /// </summary>
        private void DestroyNoPlaceZones()
        {
            NoPlaceableZone[] zones = FindObjectsOfType<NoPlaceableZone>();
            foreach (var noPlaceableZone in zones)
            {
                Destroy(noPlaceableZone.gameObject);
            }
        }
    }
}
