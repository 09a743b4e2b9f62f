/*
 * Runs the preview the player aims when buying a new ceiling item or moving an existing one. Every
 * 0.1 s of manual updates it raycasts from the camera centre and snaps the hit point to a 0.05
 * grid and to a ceiling height. Placement is allowed only when the hit is on a CeilingController
 * and the item's box overlaps nothing. The tint is red when placement is refused and white when it
 * is allowed. PlaceCeilingItem either moves the item given to SetMoveCeilingItemData or, when
 * there is none, pays the shop price and spawns a new one. Instances are reused from a pool, so
 * OnObjectGetFromPull clears all per-use state.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using EventBusController = CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.SoundManagement;
using Firebase.Analytics;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.CeilingItems
{
    public class CeilingItemTemplateController : ToolBaseController
    {
        /// <summary>
        /// The item's box in local space; CheckByBounds moves its centre to world space and uses
        /// its extents to test for overlaps.
        /// </summary>
        public Bounds Bounds;
        
        public MeshRenderer[] MaterialRenderer;

        private CeilingItemPlacedController _ceilingItemPlacedController;

        /// <summary>
        /// Ceiling heights of the current location, read once in OnInitialize and used to snap the
        /// preview's height.
        /// </summary>
        private IList<float> _ceilingsHeightData;
        
        private CeilingController _currentCeilingController;

        private float _timer;

        /// <summary>
        /// Starts false with a red tint, so the first allowed position flips it and updates the
        /// colour and hint.
        /// </summary>
        private bool _canPlace;

        private float _angle;

        protected override void OnInitialize()
        {
            _ceilingsHeightData = GlobalWorldController.Instance.GameLocationManager.CurrentLocation.CeilingsData;
        }

        public override void OnObjectGetFromPull()
        {
            SelectedItem = ItemBase.ItemBaseNull;
            // A null placed controller means buy mode.
            _ceilingItemPlacedController = null;
            _angle = 0;
            CachedTransform.localEulerAngles = new Vector3(0f, _angle, 0f);

            _canPlace = false;
            SetTemplateColor(Color.red);

            _currentCeilingController = null;
        }

        public void SetMoveCeilingItemData(CeilingItemPlacedController controller)
        {
            SetSelectedItem(controller.MainItem);
            _ceilingItemPlacedController = controller;
            // The preview starts at the moved item's current yaw, so rotating continues from
            // there.
            SetRotationAngle(_ceilingItemPlacedController.GetCachedTransform().eulerAngles.y);
        }
        
        protected override void OnManualUpdate(float delta)
        {
            // Throttles the raycast: it runs when the timer reaches zero and then waits 0.1 s.
            _timer -= delta;
            
            if (_timer<= 0)
            {
                _timer = 0.1f;
                // The mask -1 - 4 - 1024 covers all layers except 2 and 10. The ray is 5 units
                // long and ignores triggers. A miss leaves the position and placement state as
                // they were.
                if (PlayerWorldInteractionController.RaycastInCenterCameraIgnorePlayer(out RaycastHit hit, 5f,
                    -1 - 4 - 1024, QueryTriggerInteraction.Ignore))
                    {
                        var position = hit.point;
                        // Subtracting the remainder snaps toward zero on a 0.05 grid: x = 1.23
                        // gives 1.20 and x = -1.23 gives -1.20, because C#'s % keeps the
                        // dividend's sign.
                        position.x = position.x - (position.x % 0.05f);                    
                        position.z = position.z - (position.z % 0.05f);
                        position.y = RoundHeightToCeiling(position.y);
                        CachedTransform.position = position;

                        _currentCeilingController = hit.collider.gameObject.GetComponent<CeilingController>();
                        // Placement needs a CeilingController on the hit object and a clear box at
                        // the snapped pose.
                        var canPlaceTemp = hit.collider != null && !(_currentCeilingController == null) && CheckByBounds();
                    

                        // The colour and hint change only when the result flips, not on every
                        // tick.
                        if (_canPlace != canPlaceTemp)
                        {
                            _canPlace = canPlaceTemp;
                            SetTemplateColor(!_canPlace ? Color.red : Color.white);

                            // The price hint appears only in buy mode; moving an owned item shows
                            // no hint.
                            if (_ceilingItemPlacedController == null)
                            {
                                if (_canPlace)
                                {
                                    ShowHint(true,SelectedItem.BaseProperties.ShopPrice.Value + " $");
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
        
        public void PlaceCeilingItem()
        {
            if (!_canPlace)
            {
                return;
            }

            // Move mode needs no payment: the placed item takes the preview's pose, and an
            // inventory event empties the hands.
            if (_ceilingItemPlacedController != null)
            {
                _ceilingItemPlacedController.PlaceAt(CachedTransform.position, CachedTransform.eulerAngles);
                
                EventBusController.EventBus.Instance.Publish(EventBusController.Topic.InventoryEvents, new BaseEventBusMessage(EventBusController.Topic.InventoryEvents, "SelectEmptyHands"));
                
                return;
            }

            // Buy mode spawns nothing unless the shop price is paid.
            if (HardCurrency.Instance.PayPrice(SelectedItem.BaseProperties.ShopPrice.Value, true))
            {
                GameObject ceilingItem = AssetResourcesManager.InstantiateFromReferenceScaleSaving(
                    SelectedItem.PrefabsProperties.Prefab);

                CeilingItemPlacedController ceilingItemController = ceilingItem.GetComponent<CeilingItemPlacedController>();
                
                // Initialize must run first, because it sets the transform that GetCachedTransform
                // returns.
                ceilingItemController.Initialize(SelectedItem);
                ceilingItemController.GetCachedTransform().position = CachedTransform.position;
                ceilingItemController.GetCachedTransform().rotation = CachedTransform.rotation;

                SoundManager.Instance.PlayGameFxForced("install_furniture");
                SoundManager.Instance.PlayGameFxForced("money");
                
                // The Placed message lets CeilingItemsManager track and save the new item. The
                // ceiling controller used next is not null here, because _canPlace required one on
                // the last hit.
                EventBusController.EventBus.Instance.Publish(EventBusController.Topic.CeilingItemUpdateEvents,
                    new CeilingItemUpdateMessage(ceilingItemController, CeilingItemUpdateType.Placed));

                EventBusController.EventBus.Instance.Publish(EventBusController.Topic.HouseEvents,
                    new ItemPlaceMessage(_currentCeilingController.ParentRoom.UniqueId, SelectedItem));
                
                // The analytics event is logged only while IsOnWorkNow is false.
                if (!GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager
                    .PlayerWorkController.IsOnWorkNow())
                {
                    FirebaseAnalytics.LogEvent("PlaceItem", new Parameter("item_name", SelectedItem.Names[0]));
                }
            }
        }

        public void Rotate(bool clockwise)
        {
            // Rotates in steps of 15 degrees; _angle is not wrapped, so it can grow past 360.
            _angle += clockwise ? 15f : -15f;
            CachedTransform.localEulerAngles = new Vector3(0f, _angle, 0f);
        }

        public void Rotate(float angle)
        {
            _angle += angle;
            CachedTransform.localEulerAngles = new Vector3(0f, _angle, 0f);
        }

        public void SetRotationAngle(float angle)
        {
            _angle = angle;
            CachedTransform.localEulerAngles = new Vector3(0f, _angle, 0f);
        }

        private void SetTemplateColor(Color color)
        {
            int matCount = MaterialRenderer.Length;
            for (int i = 0; i < matCount; i++)
            {
                var mat = MaterialRenderer[i];
                
                foreach (var material in mat.materials)
                {
                    material.color = color;
                }
            }
        }
        
        private bool CheckByBounds()
        {
            // True when no non-trigger collider on any layer except 2 overlaps the oriented box.
            return !Physics.CheckBox(CachedTransform.TransformPoint(Bounds.center), Bounds.extents, CachedTransform.rotation,
                -1 - 4, QueryTriggerInteraction.Ignore);
        }

        /// <summary>
        /// Returns the first listed ceiling height above the given height, or the height itself if
        /// there is none. With heights 2.8 and 5.6, 2.75 gives 2.8, 3 gives 5.6 and 6 stays 6. A
        /// height equal to a ceiling moves on to the next entry.
        /// </summary>
        private float RoundHeightToCeiling(float height)
        {
            int ceilingsCount = _ceilingsHeightData.Count;
            for (int i = 0; i < ceilingsCount; i++)
            {
                if (_ceilingsHeightData[i] > height)
                {
                    return _ceilingsHeightData[i];
                }
            }

            return height;
        }
    }
}
