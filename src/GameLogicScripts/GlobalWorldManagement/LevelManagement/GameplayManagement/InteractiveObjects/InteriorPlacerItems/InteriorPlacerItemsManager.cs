/*
 * Collects every InteriorPlacer in the scene and stores their contents as one save component named
 * "interior_placer_items_manager". Initialize must run first: it builds the placer list,
 * subscribes to placer events and registers with the scene saver. After that, either
 * RestoreFromSaveData or InitializeDefaults sets up each placer. Placement, removal and
 * "room_initialized" messages set the dirty flag that the saver reads through IsDirty and
 * SetDirty, and GetSaveData gathers each placer's save model into JSON. The two save-model classes
 * convert that data to and from JSONObject, and the manager also sums the price and comfort of
 * placed items.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.DataManagement.SaveLoadManagement;
using CoreScripts.DataManagement.SaveLoadManagement.SaveSystem;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using UnityEngine;
using Time = UnityEngine.Time;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.InteriorPlacerItems
{
    public class InteriorPlacerItemsManager : MonoBehaviour, ISavingGameLocationComponent, ISubscriber
    {
        #region Inner Data

        /// <summary>
        /// Filled once in Initialize; every other method walks this list, so Initialize must be
        /// called before them.
        /// </summary>
        private List<InteriorPlacer> _placers;

        #region SaveModel

        private bool _isDirty;

        /// <summary>
        /// Built from loaded JSON or lazily in GetSaveModel, then cleared and refilled on each
        /// save.
        /// </summary>
        private InteriorPlacerItemsManagerSaveModel _saveModel;

        #endregion

        #endregion

        #region Logic

        public void Initialize()
        {
            // Placers created after this call aren't in the list and are never initialized or
            // saved here.
            _placers = new List<InteriorPlacer>(FindObjectsOfType<InteriorPlacer>());
            SubscribeToTopics();
            SaveLoadManager.Instance.SceneComponentSaver.AddComponentToSaveList(this);
        }

        public void InitializeDefaults()
        {
            foreach (InteriorPlacer interiorPlacer in _placers) {
                interiorPlacer.Initialize();
            }
        }

        public void ManualDestroy()
        {
            UnsubscribeFromTopics();
            // Each placer drops its event subscription; then the manager leaves the save list and
            // destroys its own GameObject.
            for (int i = _placers.Count - 1; i >= 0; i--) {
                _placers[i].ManualDestory();
            }
            SaveLoadManager.Instance.SceneComponentSaver.RemoveComponentFromSaveList(this);
            Destroy(gameObject);
        }

        public void RestoreFromSaveData()
        {
            string serializedJson = SaveLoadManager.Instance.SceneComponentSaver.GetGameLocationComponent(this);
            // An empty or missing entry means no save exists, so every placer starts empty.
            if (!string.IsNullOrEmpty(serializedJson)) {
                _saveModel = new InteriorPlacerItemsManagerSaveModel(new JSONObject(serializedJson));

                Dictionary<string, InteriorPlacerSaveModel> idToSaveModel = new Dictionary<string, InteriorPlacerSaveModel>();
                foreach (InteriorPlacerSaveModel saveModel in _saveModel.SaveModels) {
                    // If two saved entries share an id, the later one wins.
                    idToSaveModel[saveModel.PlacerUniqueId] = saveModel;
                }

                foreach (InteriorPlacer interiorPlacer in _placers) {
                    if (idToSaveModel.ContainsKey(interiorPlacer.UniqueIdComponent.UniqueId)) {
                        interiorPlacer.RestoreFromSaveModel(idToSaveModel[interiorPlacer.UniqueIdComponent.UniqueId]);
                    } else {
                        // Placers with no saved entry start empty.
                        interiorPlacer.Initialize();
                    }
                }
            } else {
                InitializeDefaults();
            }
        }

        /// <summary>
        /// Adds to the caller's values instead of resetting them, so callers pass in their starting
        /// totals. Example: placed items priced 100 and 50 with comfort 0.2 and 0.1 add 150 to
        /// totalCost and 0.3 to comfortCoefficient.
        /// </summary>
        public void GetItemsComfortCoefficientAndTotalCost(ref float comfortCoefficient, ref int totalCost)
        {
            foreach (InteriorPlacer interiorPlacer in _placers) {
                if (interiorPlacer.IsFree()) {
                    continue;
                }

                ItemBase placedItem = interiorPlacer.GetPlacedItem();
                // An occupied spot whose controller holds the null item adds nothing.
                if (placedItem == ItemBase.ItemBaseNull) {
                    continue;
                }

                totalCost += placedItem.BaseProperties.ShopPrice.Value;
                comfortCoefficient += placedItem.BaseProperties.ComfortCoefficient;
            }
        }

        #region SaveLoad

        private InteriorPlacerItemsManagerSaveModel GetSaveModel()
        {
            if (_saveModel == null) {
                _saveModel = new InteriorPlacerItemsManagerSaveModel();
            }

            _saveModel.SaveModels.Clear();
            // One save model per placer, free ones included, in list order.
            for (int i = 0, count = _placers.Count; i < count; i++) {
                _saveModel.SaveModels.Add(_placers[i].GetSaveModel());
            }

            return _saveModel;
        }

        #region SaveGameComponent

        public string GetComponentName()
        {
            return "interior_placer_items_manager";
        }

        public string GetSaveData()
        {
            // Rebuilds the save model from the current placers on every call.
            return GetSaveModel().GetSerializedJson().ToString();
        }

        #endregion

        #region Dirtyble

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
            if (baseMessage.MessageType == Topic.InteriorPlacerUpdateEvents) {
                // Only these three message names mark the state as changed; "selected_placer_mode"
                // and "deselected_placer_mode" don't.
                if (baseMessage.MessageName == "placed_object" || baseMessage.MessageName == "removed_object" ||
                    baseMessage.MessageName == "room_initialized") {
                    SetDirty(true);
                }
            }
        }

        #endregion

        #region MyRegion

        /// <summary>
        /// Subscribing to all topics
        /// </summary>
        private void SubscribeToTopics()
        {
            EventBus.Instance.Subscribe(Topic.InteriorPlacerUpdateEvents, this);
        }

        /// <summary>
        /// Removing all subscriptions
        /// </summary>
        private void UnsubscribeFromTopics()
        {
            EventBus.Instance.Unsubscribe(Topic.InteriorPlacerUpdateEvents, this);
        }

        #endregion

        #endregion

        #endregion
    }

    #region SaveModels

    public class InteriorPlacerItemsManagerSaveModel
    {
        /// <summary>
        /// JSON key under which the array of per-placer models is stored.
        /// </summary>
        private const string PlacerSaveModelTag = "interior_placer_item_save_models";

        #region External Data

        /// <summary>
        /// readonly: the list instance is fixed, and loading and saving only clear and refill it.
        /// </summary>
        public readonly BetterList<InteriorPlacerSaveModel> SaveModels = new BetterList<InteriorPlacerSaveModel>();

        #endregion

        #region Constructor

        public InteriorPlacerItemsManagerSaveModel(JSONObject saveData = null)
        {
            // Also serves as the constructor for a new model: no data, or data without the tag,
            // leaves the list empty.
            SaveModels.Clear();

            if (saveData != null) {
                if (saveData.HasField(PlacerSaveModelTag)) {
                    List<JSONObject> itemSaveModelJsonObject = saveData[PlacerSaveModelTag].list;
                    foreach (JSONObject itemSaveModelJson in itemSaveModelJsonObject) {
                        SaveModels.Add(new InteriorPlacerSaveModel(itemSaveModelJson));
                    }
                }
            }
        }

        #endregion

        #region Save Logic

        public JSONObject GetSerializedJson()
        {
            JSONObject saveModelJsonObject = new JSONObject();

            int count = SaveModels.size;
            // With no models the tag is left out entirely, which the constructor reads back as an
            // empty list.
            if (count > 0) {
                JSONObject itemsJsonModels = new JSONObject(JSONObject.Type.ARRAY);

                for (int i = 0; i < count; i++) {
                    itemsJsonModels.Add(SaveModels[i].GetSerializedJson());
                }

                saveModelJsonObject.AddField(PlacerSaveModelTag, itemsJsonModels);
            }

            return saveModelJsonObject;
        }

        #endregion
    }

    public class InteriorPlacerSaveModel
    {
        private const string PlacerUniqueIdTag = "placer_unique_id";
        private const string PlacedItemNameTag = "placed_item_name";

        #region External Data

        public string PlacerUniqueId;
        public string PlacedItemName;

        #endregion

        #region Constructor

        /// <summary>
        /// Missing fields load as empty strings; with no data at all, both fields stay null.
        /// </summary>
        public InteriorPlacerSaveModel(JSONObject saveData = null)
        {
            if (saveData != null) {
                PlacerUniqueId = saveData.GetStringField(PlacerUniqueIdTag, string.Empty);
                PlacedItemName = saveData.GetStringField(PlacedItemNameTag, string.Empty);
            }
        }

        #endregion

        #region Save Logic

        /// <summary>
        /// Writes both fields under fixed keys that the constructor reads back.
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            JSONObject saveModelJsonObject = new JSONObject();

            saveModelJsonObject.AddField(PlacerUniqueIdTag, PlacerUniqueId);
            saveModelJsonObject.AddField(PlacedItemNameTag, PlacedItemName);

            return saveModelJsonObject;
        }

        #endregion
    }

    #endregion
}
