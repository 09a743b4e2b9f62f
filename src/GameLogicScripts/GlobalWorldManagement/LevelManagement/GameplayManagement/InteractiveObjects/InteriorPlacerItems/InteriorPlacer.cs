/*
 * Marks a spot in a room where one interior item of a matching placer type can be placed, and uses
 * the placed item's controller as its occupancy state. After Awake caches components, either
 * Initialize (empty spot) or RestoreFromSaveModel (occupied from a save) must run. Both make the
 * collider a disabled trigger and subscribe to the placer event topic. The collider is switched on
 * only while a matching placer mode is selected and the spot is free; PlaceItemHere spawns the
 * item and switches it off again. A "removed_object" broadcast frees the spot when its own item is
 * sold, and GetSaveModel records the item's first name under this placer's unique id.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.InteriorPlacerItems
{
    [RequireComponent(typeof(UniqueIdComponent))]
    public class InteriorPlacer : MonoBehaviour, ISubscriber
    {
        #region External Data

        public Transform CachedTransform { get; private set; }
        public UniqueIdComponent UniqueIdComponent { get; private set; }
        public RoomController ParentRoom { get; private set; }

        /// <summary>
        /// Compared with an item's PlacerProperties.PlacerType and with the type carried by
        /// "selected_placer_mode"; an item fits only on an exact string match.
        /// </summary>
        public string PlacerType;

        #endregion

        #region Inner Data

        /// <summary>
        /// Null while the spot is free; IsFree, GetPlacedItem and GetSaveModel all read occupancy
        /// from it.
        /// </summary>
        private InteriorPlacerItemPlacedController _placedController;
        private Collider _cachedCollider;

        /// <summary>
        /// Created lazily by GetSaveModel or taken from RestoreFromSaveModel, then rewritten in
        /// place on every save.
        /// </summary>
        private InteriorPlacerSaveModel _saveModel;

        #endregion

        #region Logic

        private void Awake()
        {
            CachedTransform = transform;
            UniqueIdComponent = GetComponent<UniqueIdComponent>();
            // A Collider on the same GameObject is a precondition; InitializeMainData and the
            // enable/disable helpers use it with no null check.
            _cachedCollider = GetComponent<Collider>();
        }

        /// <summary>
        /// Main initialization
        /// </summary>
        public void Initialize()
        {
            // Clearing the reference makes the spot free before the collider is set up.
            _placedController = null;
            InitializeMainData();
        }

        public void RestoreFromSaveModel(InteriorPlacerSaveModel saveModel)
        {
            _saveModel = saveModel;
            // notifyManager is false, so restoring publishes no placed or house events; an item
            // resolving to ItemBaseNull leaves the spot free.
            PlaceItemHere(ItemBasePool.Instance.GetItem(_saveModel.PlacedItemName), false);
            InitializeMainData();
        }


        /// <summary>
        /// Main initialization data
        /// </summary>
        private void InitializeMainData()
        {
            _cachedCollider.isTrigger = true;
            SubscribeToTopics();
            // Starts disabled; only a matching "selected_placer_mode" message turns it on.
            DisablePlacer();
        }

        public InteriorPlacerSaveModel GetSaveModel()
        {
            if (_saveModel == null) {
                _saveModel = new InteriorPlacerSaveModel {
                    PlacerUniqueId = UniqueIdComponent.UniqueId
                };
            }

            // A free spot is saved as "ItemBaseNull" and an occupied one as its item's first name,
            // which RestoreFromSaveModel looks up in ItemBasePool.
            _saveModel.PlacedItemName = _placedController == null ? "ItemBaseNull" : _placedController.GetMainItem().Names[0];
            return _saveModel;
        }

        public void ManualDestory()
        {
            UnsubscribeFromTopics();
        }

        /// <summary>
        /// Is this placer for item?
        /// </summary>
        public bool IsPlacerForItem(ItemBase item)
        {
            // Example: an item whose initialized placer properties say "Sofa" fits only a placer
            // whose PlacerType is "Sofa"; the null item and uninitialized properties never fit.
            return item != ItemBase.ItemBaseNull && item.PlacerProperties.Initialized && item.PlacerProperties.PlacerType == PlacerType;
        }

        /// <summary>
        /// Placing item to this placer
        /// </summary>
        public void PlaceItemHere(ItemBase item, bool notifyManager = true)
        {
            if (item == ItemBase.ItemBaseNull) {
                return;
            }

            // Spawned as a child of this placer with zero local position and rotation, so it takes
            // the placer's pose; the prefab must carry an InteriorPlacerItemPlacedController, or
            // the Initialize call below throws on null.
            GameObject placedPrefab = AssetResourcesManager.InstantiateFromReference(item.PrefabsProperties.Prefab, gameObject, false);
            placedPrefab.transform.localPosition = Vector3.zero;
            placedPrefab.transform.localEulerAngles = Vector3.zero;
            _placedController = placedPrefab.GetComponent<InteriorPlacerItemPlacedController>();
            _placedController.Initialize(item);

            if (notifyManager) {
                // The items manager marks itself dirty on "placed_object"; the house message is
                // sent only when a room was assigned through SetParentRoom.
                EventBus.Instance.
                    Publish(Topic.InteriorPlacerUpdateEvents, new BaseEventBusMessage(Topic.InteriorPlacerUpdateEvents, "placed_object", item));

                if (ParentRoom != null) {
                    EventBus.Instance.
                        Publish(Topic.HouseEvents, new ItemPlaceMessage(ParentRoom.UniqueId, item));
                }
            }

            // The spot is now occupied, so its collider stays off until the item is removed and a
            // placer mode is selected again.
            DisablePlacer();
        }

        public bool IsFree()
        {
            return _placedController == null;
        }

        public void SetParentRoom(RoomController parentRoomController)
        {
            ParentRoom = parentRoomController;
        }

        public ItemBase GetPlacedItem()
        {
            if (_placedController != null) {
                return _placedController.GetMainItem();
            }

            return ItemBase.ItemBaseNull;
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == Topic.InteriorPlacerUpdateEvents) {
                if (baseMessage.MessageName == "selected_placer_mode") {
                    string placerType = (string) baseMessage.CustomData;
                    // CustomData is expected to be the placer-type string; occupied placers stay
                    // disabled even when their type matches.
                    if (placerType == PlacerType && IsFree()) {
                        EnablePlacer();
                    }
                } else if (baseMessage.MessageName == "deselected_placer_mode") {
                    DisablePlacer();
                } else if (baseMessage.MessageName == "removed_object") {
                    // Every placer receives this broadcast, so the reference check frees only the
                    // spot whose own item was sold.
                    InteriorPlacerItemPlacedController placedController = (InteriorPlacerItemPlacedController) baseMessage.CustomData;
                    if (_placedController != null) {
                        if (_placedController == placedController) {
                            _placedController = null;
                        }
                    }
                }
            }
        }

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

        private void EnablePlacer()
        {
            _cachedCollider.enabled = true;
        }

        private void DisablePlacer()
        {
            _cachedCollider.enabled = false;
        }

        #endregion

        #endregion
    }
}
