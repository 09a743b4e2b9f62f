/*
 * Keeps the list of placed ceiling items for a location, saves and restores it through the scene
 * component saver under the name ceiling_items_manager, and totals the items' cost and comfort.
 * Initialize must run first: it builds the evaluator, subscribes to CeilingItemUpdateEvents and
 * registers with the saver. ManualDestroy undoes both steps before destroying the object. At
 * runtime the list changes only through Placed and Removed messages, and any update message, Moved
 * included, marks the manager dirty. On restore, items are spawned directly from their save models
 * and added without messages, so loading leaves the dirty flag as it was.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using EventBusController = CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.Evaluators;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DataManagement.SaveLoadManagement;
using CoreScripts.DataManagement.SaveLoadManagement.SaveSystem;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.CeilingItems
{
    public class CeilingItemsManager : MonoBehaviour, ISavingGameLocationComponent, EventBusController.ISubscriber
    {
        private bool _isDirty;

        private CeilingItemsManagerSaveModel _saveModel;
        
        private IEvaluator _evaluator;
        
        /// <summary>
        /// Live items in the order they were added, with no duplicates; this order becomes the
        /// saved order.
        /// </summary>
        private readonly List<CeilingItemPlacedController> _placedItems = new List<CeilingItemPlacedController>();

        public void Initialize()
        {
             // Curve evaluated once per copy of an item in GetItemsComfortCoefficientAndTotalCost;
             // its control values are used as given.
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
            var data = SaveLoadManager.Instance.SceneComponentSaver.GetGameLocationComponent(this);

            // An empty or missing saved string leaves the list empty.
            if (!string.IsNullOrEmpty(data))
            {
                _saveModel = new CeilingItemsManagerSaveModel(new JSONObject(data));
                
                int itemsCount = _saveModel.SaveModels.size;
                for (int i = 0; i < itemsCount; i++)
                {
                    CeilingItemPlacedSaveModel saveModel = _saveModel.SaveModels[i];

                    // Spawned without Initialize; RestoreFromSaveModel sets the item, the pose and
                    // the cached transform.
                    var placedController = PlaceItem(saveModel.Item);
                    placedController.RestoreFromSaveModel(saveModel);
                    
                    AddFurnitureItem(placedController);
                }
            }
        }

        /// <summary>
        /// Adds to the caller's values instead of resetting them, so the caller chooses the
        /// starting values. Cost uses each item's full shop price, not its sale price.
        /// </summary>
        public void GetItemsComfortCoefficientAndTotalCost(ref float comfortCoefficient, ref int totalCost)
        {
            // Counts copies per item so each copy is weighted by its place among the duplicates.
            // Three identical items add the evaluator at 0, 0.111 and 0.222, each times that
            // item's comfort coefficient.
            var allItems = new Dictionary<ItemBase, int>();

            foreach (var placedController in _placedItems)
            {
                totalCost += placedController.MainItem.BaseProperties.ShopPrice.Value;

                if (allItems.ContainsKey(placedController.MainItem))
                {
                    allItems[placedController.MainItem] = allItems[placedController.MainItem] + 1;
                }
                else
                {
                    allItems[placedController.MainItem] = 1;
                }
            }

            foreach (var item in allItems)
            {
                // Each copy's position is clamped to 1..10 and mapped to 0..1: the first copy gives
                // 0, the tenth and later give 1, the fourth gives 0.333.
                for (int copy = 1; copy <= item.Value; copy++)
                {
                    comfortCoefficient += _evaluator.Evaluate((Mathf.Clamp(copy, 1, 10) - 1) / 9f) * item.Key.BaseProperties.ComfortCoefficient;
                }
            }
        }

        private CeilingItemsManagerSaveModel GetSaveModel()
        {
            if (_saveModel == null)
            {
                // The same model object is reused, and its list is rebuilt from the live items on
                // each save.
                _saveModel = new CeilingItemsManagerSaveModel();
            }
            
            _saveModel.SaveModels.Clear();

            int itemsCount = _placedItems.Count;
            for (int i = 0; i < itemsCount; i++)
            {
                _saveModel.SaveModels.Add(_placedItems[i].GetSaveModel());
            }

            return _saveModel;
        }

        public string GetComponentName()
        {
            return "ceiling_items_manager";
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

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == EventBusController.Topic.CeilingItemUpdateEvents)
            {
                var message = (CeilingItemUpdateMessage) baseMessage;

                // Moved leaves the list unchanged but still marks the manager dirty, so the new
                // position is written on the next save.
                if (message.UpdateType == CeilingItemUpdateType.Placed)
                {
                    AddFurnitureItem(message.CeilingItemPlacedController);
                }
                else if (message.UpdateType == CeilingItemUpdateType.Removed)
                {
                    RemoveFurnitureItem(message.CeilingItemPlacedController);
                }

                SetDirty(true);
            }
        }

        private void SubscribeToTopics()
        {
            EventBusController.EventBus.Instance.Subscribe(EventBusController.Topic.CeilingItemUpdateEvents, this);
        }
        
        private void UnsubscribeFromTopics()
        {
            EventBusController.EventBus.Instance.Unsubscribe(EventBusController.Topic.CeilingItemUpdateEvents, this);
        }

        private void AddFurnitureItem(CeilingItemPlacedController ceilingItem)
        {
            // The guard stops a repeated Placed message for an item already in the list from
            // adding it twice.
            if (!_placedItems.Contains(ceilingItem))
            {
                _placedItems.Add(ceilingItem);
            }
        }

        private void RemoveFurnitureItem(CeilingItemPlacedController ceilingItem)
        {
            if (_placedItems.Contains(ceilingItem))
            {
                _placedItems.Remove(ceilingItem);
            }
        }
        
        /// <summary>
        /// Only instantiates the prefab; the caller must restore or initialize the returned
        /// controller.
        /// </summary>
        private CeilingItemPlacedController PlaceItem(ItemBase item)
        {
            var ceilingItem = AssetResourcesManager.InstantiateFromReferenceScaleSaving(
                item.PrefabsProperties.Prefab);

            return ceilingItem.GetComponent<CeilingItemPlacedController>();
        }
    }
}
