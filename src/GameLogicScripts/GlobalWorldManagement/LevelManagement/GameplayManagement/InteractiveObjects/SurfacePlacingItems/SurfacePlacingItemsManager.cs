/*
 * Tracks the surface items placed in the current location, saves them and rebuilds them on load.
 * Initialize must run first: it builds the comfort weighting curve, subscribes to surface placing
 * events and registers with the scene saver. ManualDestroy undoes both registrations. Placed and
 * Removed messages from the item and template controllers add to or remove from the list. Every
 * such message marks the manager dirty so the saver writes GetSaveData. The list also feeds the
 * location's total cost and comfort sums.
 */
using System.Collections.Generic;

using UnityEngine;

using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.Evaluators;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DataManagement.SaveLoadManagement;
using CoreScripts.DataManagement.SaveLoadManagement.SaveSystem;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems
{
    public class SurfacePlacingItemsManager : MonoBehaviour, ISavingGameLocationComponent, ISubscriber
    {
        #region Non-public members

        private bool _isDirty;

        private SurfacePlacingItemsManagerSaveModel _saveModel;

        /// <summary>
        /// Maps a copy's 0..1 position to the weight that scales an item's comfort; it is built in
        /// Initialize.
        /// </summary>
        private IEvaluator _evaluator;
        
        /// <summary>
        /// Live placed items without duplicates. Both the save data and the comfort totals come
        /// from this list.
        /// </summary>
        private readonly List<SurfacePlacingItemPlacedController> _placedItems = new List<SurfacePlacingItemPlacedController>();

        #endregion

        #region Manager Methods

        public void Initialize()
        {
            _evaluator = new SigmoidEvaluator(new Vector2(0f, 1f), new Vector2(1f, 0.5f), -0.539f);
            
            SubscribeToTopics();

            SaveLoadManager.Instance.SceneComponentSaver.AddComponentToSaveList(this);
        }
        
        public void ManualDestroy()
        {
            UnsubscribeFromTopics();
            SaveLoadManager.Instance.SceneComponentSaver.RemoveComponentFromSaveList(this);

            Destroy(gameObject);
        }

        public void RestoreFromSaveData()
        {
            var gameLocationComponent = SaveLoadManager.Instance.SceneComponentSaver.GetGameLocationComponent(this);
            // With no saved data for this location, no items are spawned.
            if (!string.IsNullOrEmpty(gameLocationComponent))
            {
                _saveModel = new SurfacePlacingItemsManagerSaveModel(new JSONObject(gameLocationComponent));

                for (int i = 0, l = _saveModel.SaveModels.size; i < l; i++)
                {
                    var serializedObject = _saveModel.SaveModels[i];

                    // Each saved item is spawned from its prefab, moved to its saved pose, then
                    // tracked. A restore does not mark the manager dirty.
                    var model = PlaceItem(serializedObject.Item);
                    model.RestoreFromSaveModel(serializedObject);

                    AddFurnitureItem(model);
                }
            }
        }

        public void GetItemsComfortCoefficientAndTotalCost(ref float comfortCoefficient, ref int totalCost)
        {
            // Both ref values are added to, not reset, so they come back as the caller's values
            // plus this location's share.
            var templatedData = new Dictionary<ItemBase, int>();

            foreach (var item in _placedItems)
            {
                // Total cost uses each copy's full shop price, not the 80% resale price.
                totalCost += item.MainItem.BaseProperties.ShopPrice.Value;

                if (templatedData.ContainsKey(item.MainItem))
                {
                    templatedData[item.MainItem]++;
                }
                else
                {
                    templatedData[item.MainItem] = 1;
                }
            }

            // Copies are counted per ItemBase, so the tenth copy and every later copy get the same
            // weight.
            foreach (var item in templatedData)
            {
                // Each copy's position is clamped to 1..10 and mapped to 0..1. For example, the
                // fourth copy gives (4-1)/9 ≈ 0.33. The weight is applied once per copy.
                for (int copy = 1; copy <= item.Value; copy++)
                {
                    comfortCoefficient += _evaluator.Evaluate((Mathf.Clamp(copy, 1, 10) - 1) / 9f) * item.Key.BaseProperties.ComfortCoefficient;
                }
            }
        }

        #endregion

        #region Save System

        private SurfacePlacingItemsManagerSaveModel GetSaveModel()
        {
            if (_saveModel == null)
            {
                _saveModel = new SurfacePlacingItemsManagerSaveModel();
            }

            // Rebuilt from the live list each time, so removed items drop out and moved items save
            // their current pose.
            _saveModel.SaveModels.Clear();

            var count = _placedItems.Count;
            for (int i = 0; i < count; i++)
            {
                _saveModel.SaveModels.Add(_placedItems[i].GetSaveModel());
            }

            return _saveModel;
        }

        #endregion

        #region Interface Implementations

        #region ISavingGameLocationComponent

        public string GetGameLocationName()
        {
            // The save is filed under whichever location the player is in at save time.
            return GlobalWorldController.Instance.GetCurrentPlayerLocation().Name;
        }

        public string GetComponentName()
        {
            // Fixed key under which this component's data is stored for each location.
            return "surface_placing_items_manager";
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
            if (baseMessage.MessageType == Topic.SurfacePlacingUpdateEvents)
            {
                // Messages on this topic are cast to SurfacePlacingUpdateMessage; any other
                // message type makes the cast throw.
                var message = (SurfacePlacingUpdateMessage) baseMessage;

                switch (message.UpdateType)
                {
                    case SurfacePlacingeUpdateType.Placed:
                        AddFurnitureItem(message.SurfacePlacingItemPlacedController);
                        break;
                    case SurfacePlacingeUpdateType.Removed:
                        RemoveFurnitureItem(message.SurfacePlacingItemPlacedController);
                        break;
                }

                // Every update type marks the data dirty, including Moved, which changes no list
                // entry.
                SetDirty(true);
            }
        }

        #endregion

        #endregion

        #region Non Inherited Methods

        #region EventBus

        private void SubscribeToTopics()
        {
            EventBus.Instance.Subscribe(Topic.SurfacePlacingUpdateEvents, this);
        }

        private void UnsubscribeFromTopics()
        {
            EventBus.Instance.Unsubscribe(Topic.SurfacePlacingUpdateEvents, this);
        }

        #endregion

        private void AddFurnitureItem(SurfacePlacingItemPlacedController furnitureItem)
        {
            // Adding an item that is already listed does nothing.
            if (!_placedItems.Contains(furnitureItem))
            {
                _placedItems.Add(furnitureItem);
            }
        }

        private void RemoveFurnitureItem(SurfacePlacingItemPlacedController furnitureItem)
        {
            if (_placedItems.Contains(furnitureItem))
            {
                _placedItems.Remove(furnitureItem);
            }
        }

        #endregion

        private SurfacePlacingItemPlacedController PlaceItem(ItemBase item)
        {
            // The item's prefab must carry a SurfacePlacingItemPlacedController. Its pose is set
            // later by RestoreFromSaveModel.
            var prefab = AssetResourcesManager.InstantiateFromReferenceScaleSaving(item.PrefabsProperties.Prefab);

            return prefab.GetComponent<SurfacePlacingItemPlacedController>();
        }
    }
}
