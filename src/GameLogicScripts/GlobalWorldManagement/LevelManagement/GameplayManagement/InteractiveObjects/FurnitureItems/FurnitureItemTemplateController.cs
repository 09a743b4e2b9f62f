/*
 * Drives the placement template held as a tool. Every 0.1 seconds it casts a ray from the screen
 * center and snaps itself to a 0.05 grid at the floor height below the hit. It then decides
 * whether placing is allowed, tinting itself white or red and showing the price hint.
 * PlaceFurnitureItem either moves an existing item picked up through SetMoveFurnitureData or buys
 * and spawns a new one, announcing it on the event bus.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.SoundManagement;
using Firebase.Analytics;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.FurnitureItems
{
    public class FurnitureItemTemplateController : ToolBaseController
    {
        public Bounds Bounds;
        public MeshRenderer[] MaterialRenderer;
        private FurnitureItemPlacedController _furnitureItemPlacedController;
        private List<float> _floorsHeightData;
        private FloorController _currentFloorController;
        private float _timer;
        private bool _canPlace;
        private float _angle;

        protected override void OnInitialize()
        {
            // These floor heights from the current location are what RoundHeightToFloor scans.
            _floorsHeightData = GlobalWorldController.Instance.GameLocationManager.CurrentLocation.FloorsData;
        }

        public override void OnObjectGetFromPull()
        {
            // Resets all per-use state whenever the template is taken from the pool, starting red
            // and unplaceable until an update finds a valid spot.
            SelectedItem = ItemBase.ItemBaseNull;
            _furnitureItemPlacedController = null;
            _angle = 0;
            CachedTransform.localEulerAngles = new Vector3(0, _angle, 0);
            _canPlace = false;
            SetTemplateColor(Color.red);
            _currentFloorController = null;
        }

        public void SetMoveFurnitureData(FurnitureItemPlacedController controller)
        {
            SetSelectedItem(controller.MainItem);
            _furnitureItemPlacedController = controller;
            // Matching the picked-up item's yaw keeps its rotation while it is moved.
            SetRotationAngle(_furnitureItemPlacedController.GetCachedTransform().eulerAngles.y);
        }

        protected override void OnManualUpdate(float delta)
        {
            _timer -= delta;
            if (_timer <= 0)
            {
                // Updates run at most every 0.1 seconds; when the ray misses, position and
                // placement state stay as they were.
                _timer = 0.1f;
                if (PlayerWorldInteractionController.RaycastInCenterCameraIgnorePlayer(out var hit, 5f, -1029, QueryTriggerInteraction.Ignore))
                {
                    var pos = hit.point;
                    // The C# remainder keeps the sign of the dividend, so x snaps toward zero:
                    // 1.23 becomes 1.20 and -1.23 becomes -1.20.
                    pos.x = pos.x - pos.x % 0.05f;
                    pos.z = pos.z - pos.z % 0.05f;
                    pos.y = RoundHeightToFloor(pos.y);
                    CachedTransform.position = pos;
                    _currentFloorController = hit.collider.gameObject.GetComponent<FloorController>();
                    // Placing needs a FloorController on the hit object and a clear box, so
                    // _canPlace being true implies _currentFloorController is set.
                    var state = hit.collider != null && _currentFloorController != null && CheckByBounds();
                    // Color and hint change only when the state flips, and the price hint is shown
                    // only when buying, not when moving an item.
                    if (_canPlace != state)
                    {
                        _canPlace = state;
                        SetTemplateColor(_canPlace ? Color.white : Color.red);
                        if(_furnitureItemPlacedController == null)
                        {
                            if(_canPlace)
                            {
                                ShowHint(true, SelectedItem.BaseProperties.ShopPrice.Value + " $");
                            }
                            else
                            {
                                ShowHint(false);
                            }
                        }
                    }
                }
            }
        }

        public void PlaceFurnitureItem()
        {
            if (!_canPlace)
                return;

            // A moved item is only repositioned at no cost, and the hands are emptied.
            if (_furnitureItemPlacedController != null)
            {
                _furnitureItemPlacedController.PlaceAt(CachedTransform.position, CachedTransform.eulerAngles);
                EventBus.Instance.Publish(Topic.InventoryEvents, new BaseEventBusMessage(Topic.InventoryEvents, "SelectEmptyHands"));
                SoundManager.Instance.PlayGameFxForced("install_furniture");
            }
            else
            {
                // If payment fails, nothing happens.
                if (HardCurrency.Instance.PayPrice(SelectedItem.BaseProperties.ShopPrice.Value))
                {
                    var goParent = AssetResourcesManager.InstantiateFromReferenceScaleSaving(SelectedItem.PrefabsProperties.Prefab);
                    var controller = goParent.GetComponent<FurnitureItemPlacedController>();
                    controller.Initialize(SelectedItem);
                    controller.GetCachedTransform().position = CachedTransform.position;
                    controller.GetCachedTransform().rotation = CachedTransform.rotation;
                    SoundManager.Instance.PlayGameFxForced("install_furniture");
                    SoundManager.Instance.PlayGameFxForced("money");
                    // This Placed message is what adds the new item to FurnitureItemsManager's
                    // saved list.
                    EventBus.Instance.Publish(Topic.FurnitureUpdateEvents, new FurnitureUpdateMessage(controller, FurnitureUpdateType.Placed));
                    EventBus.Instance.Publish(Topic.HouseEvents, new ItemPlaceMessage(_currentFloorController.ParentRoom.UniqueId, SelectedItem));
                    // Analytics is logged only when the player is not at work.
                    if (!GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.PlayerWorkController.IsOnWorkNow())
                    {
                        FirebaseAnalytics.LogEvent("PlaceItem", new Parameter("item_name", SelectedItem.Names[0]));
                    }
                }
            }
        }

        /// <summary>
        /// Spawns the selected item at the template's pose without paying, without checking
        /// _canPlace, and without the room message or analytics.
        /// </summary>
        public void PlaceFree()
        {
            var goParent = AssetResourcesManager.InstantiateFromReferenceScaleSaving(SelectedItem.PrefabsProperties.Prefab);
            var controller = goParent.GetComponent<FurnitureItemPlacedController>();
            controller.Initialize(SelectedItem);
            controller.GetCachedTransform().position = CachedTransform.position;
            controller.GetCachedTransform().rotation = CachedTransform.rotation;
            EventBus.Instance.Publish(Topic.FurnitureUpdateEvents, new FurnitureUpdateMessage(controller, FurnitureUpdateType.Placed));
        }

        /// <summary>
        /// Checks only for overlap, not for a floor underneath.
        /// </summary>
        public bool CanPlaceHere()
        {
            return CheckByBounds();
        }

        /// <summary>
        /// Only tints the template; _canPlace is left unchanged.
        /// </summary>
        public void UpdateTemplateColor(bool state)
        {
            SetTemplateColor(state ? Color.white : Color.red);
        }

        public void Rotate(bool clockwise)
        {
            // Turns in 15 degree steps, and _angle accumulates without wrapping.
            _angle += clockwise ? 15 : -15;
            CachedTransform.localEulerAngles = new Vector3(0, _angle, 0);
        }

        public void Rotate(float angle)
        {
            _angle += angle;
            CachedTransform.localEulerAngles = new Vector3(0, _angle, 0);
        }

        public void SetRotationAngle(float angle)
        {
            _angle = angle;
            CachedTransform.localEulerAngles = new Vector3(0, _angle, 0);
        }

        private void SetTemplateColor(Color color)
        {
            foreach (MeshRenderer mesh in MaterialRenderer)
            {
                foreach (var material in mesh.materials)
                {
                    material.color = color;
                }
            }
        }

        private bool CheckByBounds()
        {
            // Bounds is in local space: its center is moved into world space, but its extents are
            // used unscaled and rotated with the template.
            var center = CachedTransform.TransformPoint(Bounds.center);
            // Triggers are ignored, and true means no collider on the masked layers overlaps the
            // box.
            return !Physics.CheckBox(center, Bounds.extents, CachedTransform.rotation, -5, QueryTriggerInteraction.Ignore);
        }

        private float RoundHeightToFloor(float height)
        {
            // Walks back from the last height and returns the first one strictly below the hit.
            // With ascending [0, 3, 6], a height of 4.2 gives 3, 3.0 gives 0, and -0.5 falls
            // through unchanged.
            for (int i = _floorsHeightData.Count - 1; i >= 0; i--)
            {
                if (_floorsHeightData[i] < height)
                    return _floorsHeightData[i];
            }

            return height;
        }
    }
}
