/*
 * Tracks the wall furniture pieces placed in the current location and stores them with the scene's
 * save system. Initialize builds the comfort curve, subscribes to wall furniture updates and
 * registers with the scene component saver; ManualDestroy undoes both before destroying the
 * object. Placed and Removed messages add controllers to the list or drop them from it. Every
 * update on that topic, Moved included, marks the component dirty. RestoreFromSaveData rebuilds
 * pieces from JSON by instantiating their prefabs, and the cost and comfort method sums the list
 * with smaller gains for duplicates.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.Evaluators;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.SaveLoadManagement.SaveSystem;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WallFurnitureItems
{
    public class WallFurnitureItemsManager : MonoBehaviour, ISavingGameLocationComponent, ISubscriber
    {
        /// <summary>
        /// Read and reset through IsDirty and SetDirty, and set here on every wall furniture
        /// update.
        /// </summary>
        private bool _isDirty;
        /// <summary>
        /// Created on restore or on the first save, then reused: GetSaveModel clears and refills
        /// its list each time.
        /// </summary>
        private WallFurnitureManagerSaveModel _saveModel;
        /// <summary>
        /// Live controllers, kept free of duplicates by AddWallFurnitureItem.
        /// </summary>
        private readonly List<WallFurnitureItemPlacedController> _placedItems = new List<WallFurnitureItemPlacedController>();
        private IEvaluator _evaluator;

        
        public void Initialize()
        {
            // The comfort curve exists only after Initialize, so comfort must not be computed
            // before it runs.
            _evaluator = new SigmoidEvaluator(new Vector2(0, 1f), new Vector2(1, 0.5f), -0.539f);
            SubscribeToTopics();
            
            CoreScripts.DataManagement.SaveLoadManagement.SaveLoadManager.Instance.SceneComponentSaver.AddComponentToSaveList(this);
        }

        public void ManualDestroy()
        {
            UnsubscribeFromTopics();
            CoreScripts.DataManagement.SaveLoadManagement.SaveLoadManager.Instance.SceneComponentSaver.RemoveComponentFromSaveList(this);
            Destroy(gameObject);
        }

        public void RestoreFromSaveData()
        {
            var saveData = CoreScripts.DataManagement.SaveLoadManagement.SaveLoadManager.Instance.SceneComponentSaver.GetGameLocationComponent(this);
            // An empty or missing entry leaves the list untouched.
            if (!string.IsNullOrEmpty(saveData))
            {
                _saveModel = new WallFurnitureManagerSaveModel(new JSONObject(saveData));
                
                for (var i = 0; i < _saveModel.SaveModels.size; i++)
                {
                    var saveModel = _saveModel.SaveModels[i];
                    // Restored pieces are added directly instead of through Placed messages, so
                    // restoring does not mark the component dirty.
                    var wallFurnitureController = PlaceItem(saveModel.Item);
                    wallFurnitureController.RestoreFromSaveModel(saveModel);
                    AddWallFurnitureItem(wallFurnitureController);
                }
            }
        }
        
        /// <summary>
        /// Adds onto the caller's values instead of resetting them. Cost uses the full shop price
        /// of every placed piece, duplicates included.
        /// </summary>
        public void GetItemsComfortCoefficientAndTotalCost(ref float comfortCoefficient, ref int totalCost)       
        {
            // Groups pieces by item so that repeated copies can be scored lower.
            var dictionaryItems = new Dictionary<GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ItemBase, int>();
            foreach (var furnitureItem in _placedItems)
            {
                totalCost += furnitureItem.MainItem.BaseProperties.ShopPrice.Value;
                if (dictionaryItems.ContainsKey(furnitureItem.MainItem))
                {
                    dictionaryItems[furnitureItem.MainItem] += 1;
                }
                else
                {
                    dictionaryItems[furnitureItem.MainItem] = 1;
                }
            }

            foreach (var item in dictionaryItems)
            {
                // Each copy's position is clamped to 1..10 and mapped to 0..1. For example, the
                // fourth copy gives (4-1)/9 ≈ 0.33. The curve value scales the item's comfort once
                // per copy.
                for (int copy = 1; copy <= item.Value; copy++)
                {
                    // Three copies of one item are scored at curve positions 0, 1/9 and 2/9.
                    comfortCoefficient += _evaluator.Evaluate((Mathf.Clamp(copy, 1, 10) - 1) / 9f) * item.Key.BaseProperties.ComfortCoefficient;
                }
            }
        }

        private WallFurnitureManagerSaveModel GetSaveModel()
        {
            if (_saveModel == null)
            {
                _saveModel = new WallFurnitureManagerSaveModel();
            }

            // The list is rebuilt from the live controllers, so removed pieces drop out of the
            // save.
            _saveModel.SaveModels.Clear();
            for (int i = 0, count = _placedItems.Count; i < count; i++)
            {
                _saveModel.SaveModels.Add(_placedItems[i].GetSaveModel());
            }

            return _saveModel;
        }
        
        #region ISavingGameLocationComponent
        public string GetComponentName()
        {
            return "wall_furniture_items_manager";
        }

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
        #endregion

        #region ISubscriber
        
        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.WallFurnitureUpdateEvents)
            {
                // Assumes every message on this topic is a WallFurnitureUpdateMessage. Moved
                // leaves the list unchanged but still sets the dirty flag.
                var message = (WallFurnitureUpdateMessage) baseMessage;
                if (message.UpdateType == WallFurnitureUpdateType.Placed)
                {
                    AddWallFurnitureItem(message.WallFurnitureController);
                }
                else if (message.UpdateType == WallFurnitureUpdateType.Removed)
                {
                    RemoveWallFurnitureItem(message.WallFurnitureController);
                }
                SetDirty(true);
            }
        }

        private void SubscribeToTopics()
        {
            EventBus.Instance.Subscribe(Topic.WallFurnitureUpdateEvents, this);
        }
        
        private void UnsubscribeFromTopics()
        {
            EventBus.Instance.Unsubscribe(Topic.WallFurnitureUpdateEvents, this);
        }
        #endregion

        private void AddWallFurnitureItem(WallFurnitureItemPlacedController furnitureItem)
        {
            // Ignoring duplicates keeps a piece from being counted twice if it is added both on
            // restore and by a Placed message.
            if (!_placedItems.Contains(furnitureItem))
            {
                _placedItems.Add(furnitureItem);
            }
        }
        
        private void RemoveWallFurnitureItem(WallFurnitureItemPlacedController furnitureItem)
        {
            if (_placedItems.Contains(furnitureItem))
            {
                _placedItems.Remove(furnitureItem);
            }
        }

        private WallFurnitureItemPlacedController PlaceItem(GameDataManagement.TemplateSystem.Items.ItemBaseManagement.ItemBase item)
        {
            // Only instantiates the prefab. RestoreFromSaveData follows with RestoreFromSaveModel,
            // which caches the transform and applies the saved placement.
            var wallFurniture = CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers.AssetResourcesManager.InstantiateFromReferenceScaleSaving(item.PrefabsProperties.Prefab);
            return wallFurniture.GetComponent<WallFurnitureItemPlacedController>();
        }
    }
}
