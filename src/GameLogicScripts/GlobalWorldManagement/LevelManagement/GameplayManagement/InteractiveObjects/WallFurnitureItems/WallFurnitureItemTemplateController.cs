/*
 * Drives the placement ghost for a selected wall furniture item. Every 0.1 seconds it casts a ray
 * from the camera centre and moves to the hit point. On a vertical wall it faces along the surface
 * normal, then it applies the stored roll angle. It turns white or red depending on whether a wall
 * was hit and the Bounds box is free. PlaceWallFurnitureItem then either moves an existing piece
 * given through SetMoveFurnitureData, or charges hard currency and spawns a new
 * WallFurnitureItemPlacedController, announcing it on the event bus. OnObjectGetFromPull resets
 * this state whenever the object is reused from the pool.
 */
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WallFurnitureItems
{
    public class WallFurnitureItemTemplateController : ToolBaseController
    {
        /// <summary>
        /// Box in the template's local space. Its centre is transformed to world space, and its
        /// extents serve as the half extents of the overlap test.
        /// </summary>
        public Bounds Bounds;
        public MeshRenderer[] MaterialRenderer;
        /// <summary>
        /// Set only in move mode. While it is non-null, placing moves that piece instead of buying
        /// a new one, and no price hint is shown.
        /// </summary>
        private WallFurnitureItemPlacedController _wallFurnitureItemPlacedController;
        /// <summary>
        /// Wall found by the latest raycast hit. Its parent room id is sent with a purchase.
        /// </summary>
        private WallController _currentWallController;

        /// <summary>
        /// Countdown that limits raycast and placement checks to at most one every 0.1 seconds
        /// instead of every update.
        /// </summary>
        private float _timer;
        /// <summary>
        /// Last placement result. Colour and hint are refreshed only when a new check differs from
        /// it.
        /// </summary>
        private bool _canPlace;
        /// <summary>
        /// Roll in degrees around the template's forward axis, reapplied after orientation on every
        /// check.
        /// </summary>
        private float _angle;

        public override void OnObjectGetFromPull()
        {
            SelectedItem = ItemBase.ItemBaseNull;
            _wallFurnitureItemPlacedController = null;
            _angle = 0;

            CachedTransform.localEulerAngles = Vector3.zero;
            // Starting red with _canPlace false means the first valid spot flips the state and
            // shows the price hint.
            _canPlace = false;
            SetTemplateColor(Color.red);
            _currentWallController = null;
        }

        public void SetMoveFurnitureData(WallFurnitureItemPlacedController controller)
        {
            SetSelectedItem(controller.MainItem);
            _wallFurnitureItemPlacedController = controller;
            // Rotating forward 90 degrees about world up gives the right vector of an unrolled
            // piece, so the angle to the actual right vector recovers its roll. Vector3.Angle is
            // unsigned, so the result lies in 0..180 degrees.
            Vector3 dir = Quaternion.AngleAxis(90, Vector3.up) * controller.GetCachedTransform().forward;
            SetRotationAngle(Vector3.Angle(dir, controller.GetCachedTransform().right));
        }

        protected override void OnManualUpdate(float delta)
        {
            _timer -= delta;

            if (_timer <= 0)
            {
                _timer = 0.1f;
                
                // Rays reach 5 units, skip triggers and use a fixed layer mask. When nothing is
                // hit, position, colour and _canPlace all keep their previous values.
                if (PlayerWorldInteractionController.RaycastInCenterCameraIgnorePlayer(out var hit, 5f, -1029, QueryTriggerInteraction.Ignore))
                {
                    CachedTransform.position = hit.point;
                    Vector3 normal = hit.normal;
                    // A normal with almost no vertical part means a wall, so the template faces
                    // along it. On floors or ceilings only its up axis is set to world up.
                    if (Mathf.Abs(normal.y) < 0.001f)
                    {
                        CachedTransform.forward = hit.normal; 
                    }
                    else
                    {
                        CachedTransform.up = Vector3.up;
                    }
                    CachedTransform.Rotate(CachedTransform.forward, _angle,Space.World);

                    // Placement needs a WallController on the hit object and no overlap inside
                    // Bounds.
                    _currentWallController = hit.collider.gameObject.GetComponent<WallController>();
                    bool canPlace = hit.collider != null 
                                    && _currentWallController != null
                                    && CheckByBounds();
                    if (_canPlace != canPlace)
                    {
                        _canPlace = canPlace;
                        SetTemplateColor(_canPlace ? Color.white : Color.red);
                        // The price hint is shown only for purchases, since moving an existing
                        // piece charges nothing.
                        if (_wallFurnitureItemPlacedController == null)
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

        public void PlaceWallFurnitureItem()
        {
            // Does nothing unless the last check allowed placement.
            if (!_canPlace)
            {
                return;
            }
            
            if (_wallFurnitureItemPlacedController != null)
            {
                // In move mode the existing piece is repositioned and the inventory is asked to
                // switch to empty hands, with no charge.
                _wallFurnitureItemPlacedController.PlaceAt(CachedTransform.position, CachedTransform.eulerAngles);
                EventBus.Instance.Publish(Topic.InventoryEvents, new BaseEventBusMessage(Topic.InventoryEvents, "SelectEmptyHands"));
                return;
            }

            // If PayPrice returns false, nothing is created.
            if (HardCurrency.Instance.PayPrice(SelectedItem.BaseProperties.ShopPrice.Value))
            {
                var wallFurniture = AssetResourcesManager.InstantiateFromReferenceScaleSaving(SelectedItem.PrefabsProperties.Prefab);
                var wallFurnitureController = wallFurniture.GetComponent<WallFurnitureItemPlacedController>();
                // Initialize must run before GetCachedTransform is used, since Initialize caches
                // the transform.
                wallFurnitureController.Initialize(SelectedItem);

                wallFurnitureController.GetCachedTransform().position = CachedTransform.position;
                wallFurnitureController.GetCachedTransform().rotation = CachedTransform.rotation;
                // Placed adds the new piece to the manager's list. The second message reports the
                // room of the wall that was hit.
                EventBus.Instance.Publish(Topic.WallFurnitureUpdateEvents, new WallFurnitureUpdateMessage(wallFurnitureController, WallFurnitureUpdateType.Placed));
                EventBus.Instance.Publish(Topic.HouseEvents, new ItemPlaceMessage(_currentWallController.ParentRoom.UniqueId, SelectedItem));
                // Analytics are sent only while the player is not at work, using the item's first
                // name.
                if (!GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.PlayerWorkController.IsOnWorkNow())
                {
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(
                        "PlaceItem",
                        new Firebase.Analytics.Parameter("item_name", SelectedItem.Names[0])
                    );
                }
            }
        }

        public void Rotate(bool clockwise)
        {
            // Each call turns by 15 degrees; counter-clockwise subtracts.
            _angle += !clockwise ? -15 : 15;
        }

        public void Rotate(float angle)
        {
            _angle += angle;
        }

        public void SetRotationAngle(float angle)
        {
            _angle = angle;
        }

        public bool CanPlaceHere()
        {
            // Checks only the overlap box. It does not require a wall and does not change
            // _canPlace.
            return CheckByBounds();
        }

        public void UpdateTemplateColor(bool state)
        {
            // Changes colour without touching _canPlace, so the next differing check in
            // OnManualUpdate overrides it.
            SetTemplateColor(state ? Color.white : Color.red);
        }

        private void SetTemplateColor(Color color)
        {
            for (int i = 0; i < MaterialRenderer.Length; i++)
            {
                MeshRenderer mesh = MaterialRenderer[i];
                // Tints every material of each renderer, not only the first.
                foreach (Material material in mesh.materials)
                {
                    material.color = color;
                }
            }
        }

        private bool CheckByBounds()
        {
            // True when nothing on the masked layers, triggers excluded, overlaps the rotated box.
            return !Physics.CheckBox(CachedTransform.TransformPoint(Bounds.center), Bounds.extents, CachedTransform.rotation, -5, QueryTriggerInteraction.Ignore);
        }
    }
}
