/*
 * Keeps the list of furniture placed in the current location, fed by Placed and Removed messages
 * on the furniture topic. It saves that list through the scene component saver as a JSON array of
 * per-item models, and on load it respawns each saved item and restores its pose. It also sums the
 * shop cost of all placed items and a comfort value in which repeated copies of one item are
 * weighted along a sigmoid curve. Initialize must run before use, and ManualDestroy undoes its
 * subscriptions.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.Evaluators;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DataManagement.SaveLoadManagement;
using CoreScripts.DataManagement.SaveLoadManagement.SaveSystem;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.FurnitureItems
{
    public class FurnitureManagerSaveModel
    {
        /// <summary>
        /// Readonly, so it is cleared and refilled in place.
        /// </summary>
        public readonly BetterList<FurnitureItemPlacedSaveModel> SaveModels = new BetterList<FurnitureItemPlacedSaveModel>();

        public FurnitureManagerSaveModel(JSONObject saveData = null)
        {
            SaveModels.Clear();
            // Missing data or a missing key yields an empty list.
            if (saveData != null && saveData.HasField("furniture_item_save_models"))
            {
                List<JSONObject> saves = saveData["furniture_item_save_models"].list;
                foreach (JSONObject save in saves)
                {
                    SaveModels.Add(new FurnitureItemPlacedSaveModel(save));
                }
            }
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject resObject = new JSONObject();

            int length = SaveModels.size;
            // With no items the key is left out, which reads back as an empty list.
            if (length > 0)
            {
                JSONObject savedModels = new JSONObject(JSONObject.Type.ARRAY);
                for (int i = 0; i < length; i++)
                {
                    savedModels.Add(SaveModels[i].GetSerializedJson());
                }

                resObject.AddField("furniture_item_save_models", savedModels);
            }

            return resObject;
        }
    }

    public class FurnitureItemsManager : MonoBehaviour, ISavingGameLocationComponent, ISubscriber
    {
        private bool _isDirty;
        /// <summary>
        /// Kept between saves and reused; its list is replaced on each save.
        /// </summary>
        private FurnitureManagerSaveModel _saveModel;
        private IEvaluator _evaluator;

        /// <summary>
        /// The live placed controllers, used for saving and for the cost and comfort sums.
        /// </summary>
        private readonly List<FurnitureItemPlacedController> _placedItems = new List<FurnitureItemPlacedController>();

        public void Initialize()
        {
            // The comfort calculation samples this curve on the range 0 to 1.
            _evaluator = new SigmoidEvaluator(new Vector2(0,1), new Vector2(1, 0.5f), -0.539f);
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
            string componentSaveData = SaveLoadManager.Instance.SceneComponentSaver.GetGameLocationComponent(this);
            // An empty or missing save string leaves the manager empty and _saveModel null.
            if (!string.IsNullOrEmpty(componentSaveData))
            {
                _saveModel = new FurnitureManagerSaveModel(new JSONObject(componentSaveData));
                for (int i = 0,  length = _saveModel.SaveModels.size; i < length; i++)
                {
                    FurnitureItemPlacedSaveModel model = _saveModel.SaveModels[i];
                    var item = PlaceItem(model.Item);
                    item.RestoreFromSaveModel(model);
                    // Restored items are added directly, since no Placed message is sent for them.
                    AddFurnitureItem(item);
                }
            }
        }

        /// <summary>
        /// Adds to the caller's values rather than resetting them; for example, two copies of an
        /// item priced 50 add 100 to totalCost.
        /// </summary>
        public void GetItemsComfortCoefficientAndTotalCost(ref float comfortCoefficient, ref int totalCost)
        {
            // Copies are grouped with ItemBase as the dictionary key, so equal items share one
            // count.
            Dictionary<ItemBase, int> items = new Dictionary<ItemBase, int>();
            foreach (FurnitureItemPlacedController controller in _placedItems)
            {
                totalCost += controller.MainItem.BaseProperties.ShopPrice.Value;
                if (items.ContainsKey(controller.MainItem))
                {
                    items[controller.MainItem] += 1;
                }
                else
                {
                    items[controller.MainItem] = 1;
                }
            }

            foreach (KeyValuePair<ItemBase,int> itemBasePair in items)
            {
                // Copies are clamped to 1 to 10 and scaled to 0 to 1, so one copy evaluates at 0
                // and ten or more at 1. Each copy adds its item's comfort scaled by the
                // evaluator's value at that copy's position.
                for (int copy = 1; copy <= itemBasePair.Value; copy++)
                {
                    // For three copies the curve is sampled at 0, 1/9 and 2/9, and each result is
                    // multiplied by that item's comfort.
                    comfortCoefficient += _evaluator.Evaluate((Mathf.Clamp(copy,1,10) -1f) / 9f) * itemBasePair.Key.BaseProperties.ComfortCoefficient;
                }
            }
        }

        private FurnitureManagerSaveModel GetSaveModel()
        {
            if (_saveModel == null)
            {
                _saveModel = new FurnitureManagerSaveModel();
            }

            // The list is rebuilt from the live controllers on every save, so it never keeps items
            // removed since the last save.
            _saveModel.SaveModels.Clear();
            for (int i = 0, length = _placedItems.Count; i < length; i++)
            {
                _saveModel.SaveModels.Add(_placedItems[i].GetSaveModel());
            }

            return _saveModel;
        }

        #region ISavingGameLocation

        public string GetGameLocationName()
        {
            // Save data is keyed by the player's current location name.
            return GlobalWorldController.Instance.GetCurrentPlayerLocation().Name;
        }

        public string GetComponentName()
        {
            return "furniture_items_manager";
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

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.FurnitureUpdateEvents)
            {
                // Every message on this topic is cast to FurnitureUpdateMessage.
                FurnitureUpdateMessage message = (FurnitureUpdateMessage)baseMessage;
                if (message.UpdateType == FurnitureUpdateType.Placed)
                {
                    AddFurnitureItem(message.FurnitureController);
                }
                else if(message.UpdateType == FurnitureUpdateType.Removed)
                {
                    RemoveFurnitureItem(message.FurnitureController);
                }

                // Any furniture update, including Moved, marks the data dirty, even though Moved
                // leaves the list unchanged.
                SetDirty(true);
            }
        }

        #region EventBusSystemSubscribing

        private void SubscribeToTopics()
        {
            EventBus.Instance.Subscribe(Topic.FurnitureUpdateEvents, this);
        }

        private void UnsubscribeFromTopics()
        {
            EventBus.Instance.Unsubscribe(Topic.FurnitureUpdateEvents, this);
        }

        #endregion

        private void AddFurnitureItem(FurnitureItemPlacedController furnitureItem)
        {
            // The membership check keeps each controller in the list only once.
            if (!_placedItems.Contains(furnitureItem))
            {
                _placedItems.Add(furnitureItem);
            }
        }

        private void RemoveFurnitureItem(FurnitureItemPlacedController furnitureItem)
        {
            if (_placedItems.Contains(furnitureItem))
            {
                _placedItems.Remove(furnitureItem);
            }
        }

        private FurnitureItemPlacedController PlaceItem(ItemBase item)
        {
            // Only spawns the prefab; the caller must initialize or restore the returned
            // controller.
            var goParent = AssetResourcesManager.InstantiateFromReferenceScaleSaving(item.PrefabsProperties.Prefab);
            return goParent.GetComponent<FurnitureItemPlacedController>();
        }
    }
}
