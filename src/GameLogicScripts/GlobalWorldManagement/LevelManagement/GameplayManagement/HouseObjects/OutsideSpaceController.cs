/*
 * Spawns, tracks, saves and restores garbage objects inside an outdoor area described by Bounds.
 * GenerateDirt scatters new garbage by casting rays down onto OutsideSurfacePlacementZone
 * colliders, while RestoreFromSaveModel recreates garbage from saved prefab names, positions and
 * rotations. Both paths add to _allGarbages, which GetSaveModel serializes. The list shrinks when
 * a DestroyGarbage message arrives on the house events topic. Initialize or RestoreFromSaveModel
 * subscribes to that topic, and ManualDestory unsubscribes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;
using BaseEventBusMessage = CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController.BaseEventBusMessage;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public class OutsideSpaceController : MonoBehaviour, ISubscriber
    {
        /// <summary>
        /// Handed to every garbage object and copied into a save model created by GetSaveModel.
        /// </summary>
        public string UniqueId;
        /// <summary>
        /// Center is treated as an offset from the transform position; the x and z sizes give the
        /// area used for the garbage count.
        /// </summary>
        public Bounds Bounds;

        private OutsideSpaceSaveModel _saveModel;
        /// <summary>
        /// Garbage pieces per square unit of area at a coefficient of 1.
        /// </summary>
        private const float MaxGarbagePerSquare = 0.09f;
        private readonly List<GarbageInteractive> _allGarbages = new List<GarbageInteractive>();
        
        public void Initialize()
        {
            SubscribeToTopics();
        }

        public void RestoreFromSaveModel(OutsideSpaceSaveModel saveModel)
        {
            SubscribeToTopics();
            _saveModel = saveModel;

            foreach (var garbageModel in _saveModel.GarbageSaveModels)
            {
                CreateGarbage(garbageModel);
            }
        }
        
        /// <summary>
        /// UniqueId is only written when the model is created here; a restored model keeps the id
        /// it was loaded with. The garbage list is rebuilt from scratch on each call.
        /// </summary>
        public OutsideSpaceSaveModel GetSaveModel()
        {
            if (_saveModel == null)
            {
                _saveModel = new OutsideSpaceSaveModel();
                _saveModel.UniqueId = UniqueId;
            }
            
            _saveModel.GarbageSaveModels.Clear();
            for (int i = 0, total = _allGarbages.Count; i < total; i++)
            {
                _saveModel.GarbageSaveModels.Add(_allGarbages[i].GetSaveModel());
            }
            
            return _saveModel;
        }

        public void ManualDestory()
        {
            UnsubscribeFromTopics();
        }

        /// <summary>
        /// Example: a 10 by 10 area with coefficient 1 gives floor(9) = 9 pieces; coefficient 0.5
        /// gives floor(4.5) = 4; a 2 by 2 area gives floor(0.36) = 0, which is raised to 1. A
        /// coefficient of zero or below spawns nothing.
        /// </summary>
        public void GenerateDirt(float garbageCoefficient)
        {
            if (garbageCoefficient <= 0)
            {
                return;
            }
            float area = Bounds.size.x * Bounds.size.z;

            var maxGarbageCount = UnityEngine.Mathf.FloorToInt(area * MaxGarbagePerSquare * garbageCoefficient);
            maxGarbageCount = UnityEngine.Mathf.Max(1, maxGarbageCount);
            // Rays start at the top face of the bounds in world space and travel the full bounds
            // height, so they can reach its bottom face.
            var spawnPoint = transform.position + Bounds.center + new UnityEngine.Vector3(0f, Bounds.extents.y, 0f);
            var maxDistance = Bounds.size.y;
            UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();

            for (var j = 0; j < maxGarbageCount; j++)
            {
                // Each piece gets up to 10 random tries. A successful try breaks with the counter
                // above zero, so 0 means every try missed; the piece is then skipped, and fewer
                // than maxGarbageCount pieces may spawn.
                int garbagePlacingIter = 10;
                while (garbagePlacingIter > 0)
                {
                    var randomSpawnPoint = spawnPoint + new UnityEngine.Vector3(
                        UnityEngine.Random.Range(-1f, 1f) * Bounds.extents.x, 
                        0,
                        UnityEngine.Random.Range(-1f, 1f) * Bounds.extents.z);
                    // The mask skips layer 2 (Unity's Ignore Raycast layer) and trigger colliders,
                    // and the hit only counts if the struck object carries an
                    // OutsideSurfacePlacementZone.
                    if (UnityEngine.Physics.Raycast(new UnityEngine.Ray(randomSpawnPoint, UnityEngine.Vector3.down), out hit, 
                        maxDistance, ~(1 << 2), UnityEngine.QueryTriggerInteraction.Ignore) &&
                        hit.transform.GetComponent<OutsideSurfacePlacementZone>() != null)
                    {
                        break;
                    }
                    garbagePlacingIter--;
                }

                if (garbagePlacingIter == 0)
                {
                    continue;
                }

                var prefabName = GetPhysicsGarbagePrefabName();
                var garbageObj = AssetResourcesManager.InstantiateFromReferenceScaleSaving(prefabName, gameObject);
                // The piece sits at the hit point, is aligned with the surface normal and is spun
                // randomly around world up, using an integer angle from 0 to 359.
                garbageObj.transform.position = hit.point;
                garbageObj.transform.up = hit.normal;
                garbageObj.transform.Rotate(UnityEngine.Vector3.up, UnityEngine.Random.Range(0, 360), UnityEngine.Space.World);

                var garbage = garbageObj.GetComponent<GarbageInteractive>();
                // The prefab name is stored with the garbage so a save can recreate the same
                // prefab.
                garbage.Initialize(prefabName, UniqueId);
                _allGarbages.Add(garbage);
            }
        }
        
        /// <summary>
        /// Uses the saved placement directly, with no raycast.
        /// </summary>
        private void CreateGarbage(GarbageSaveModel saveModel)
        {
            var garbageObj = AssetResourcesManager.InstantiateFromReferenceScaleSaving(saveModel.PrefabName, gameObject);
            garbageObj.transform.position = saveModel.Position;
            garbageObj.transform.eulerAngles = saveModel.Rotation;

            var garbage = garbageObj.GetComponent<GarbageInteractive>();
            garbage.SetSaveModel(saveModel, UniqueId);
            _allGarbages.Add(garbage);
        }

        private string GetPhysicsGarbagePrefabName()
        {
            // The integer overload returns 0, 1 or 2 with equal chance; in case 1 a second draw
            // picks cardboard box variant 1 or 2.
            var typeOfGarbage = UnityEngine.Random.Range(0, 3);
            var prefabName = "";

            switch (typeOfGarbage)
            {
                case 0:
                    prefabName = "GarbageBoxPizzaPrefab";
                    break;
                case 1:
                    prefabName = "GarbageCardboardBox" + UnityEngine.Random.Range(1, 3) + "Prefab";
                    break;
                case 2:
                default:
                    prefabName = "GarbageBagePrefab";
                    break;
            }
            return prefabName;
        }
        
        /// <summary>
        /// Only garbage this controller tracks is removed, so several controllers can listen on the
        /// same topic. The object is only forgotten here, not destroyed.
        /// </summary>
        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.HouseEvents &&
                baseMessage.MessageName == "DestroyGarbage")
            {
                var garbage = (GarbageInteractive) baseMessage.CustomData;
                if (garbage != null && _allGarbages.Contains(garbage))
                {
                    _allGarbages.Remove(garbage);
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
    }
}
