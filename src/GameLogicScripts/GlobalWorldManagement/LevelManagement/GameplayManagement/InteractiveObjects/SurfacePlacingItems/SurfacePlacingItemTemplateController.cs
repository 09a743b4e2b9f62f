/*
 * Shows a tinted preview of a surface item where the camera aims and decides whether it can be put
 * down. At most every 0.1 s, OnManualUpdate snaps the preview to the aimed point and tests surface
 * angle, surface kind and overlap, tinting it white or red when the result changes. PlaceItem
 * either moves an existing item (set through SetMoveSurfacePlacingData) or pays the shop price and
 * spawns a new one, announcing it on the event bus. Instances come from a pool, so
 * OnObjectGetFromPull resets all per-use state.
 */
using UnityEngine;

using Firebase.Analytics;

using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.SoundManagement;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.FurnitureItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.InteriorPlacerItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WallFurnitureItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems
{
    public class SurfacePlacingItemTemplateController : ToolBaseController
    {
        #region Public members

        /// <summary>
        /// Local-space box for the overlap test. Its center follows the preview's pose, and its
        /// extents are used as given.
        /// </summary>
        public Bounds Bounds;
        public MeshRenderer[] MaterialRenderer;

        public bool PlaceOnFloor;
        public bool PlaceOnFurniture;
        public bool PlaceOnOutsideSurface;

        #endregion

        #region Non-public members

        /// <summary>
        /// Set only in move mode. Then no price hint is shown, and PlaceItem moves this item
        /// instead of buying a new one.
        /// </summary>
        private SurfacePlacingItemPlacedController _surfacePlacingItemPlaced;

        /// <summary>
        /// Room of the last accepted floor or furniture hit, sent with ItemPlaceMessage. It stays
        /// empty for outside surfaces.
        /// </summary>
        private string _currentRoomId;

        private float _timer;

        private bool _canPlace;
        private float _angle;

        private GameObject _lastCheckedGameObject;
        private bool _lastSurfaceCheckResult;

        /// <summary>
        /// 512 equals 1 &lt;&lt; 9; CheckIfFurniture uses the same value inline.
        /// </summary>
        private const int RaycastLayer = 512;

        #endregion

        public override void OnObjectGetFromPull()
        {
            SelectedItem = ItemBase.ItemBaseNull;
            _surfacePlacingItemPlaced = null;
            _angle = 0f;
            CachedTransform.localEulerAngles = new Vector3(0f, _angle, 0f);
            // Starting red with _canPlace false means the first valid tick counts as a change and
            // turns the preview white.
            _canPlace = false;
            SetTemplateColor(Color.red);

            _currentRoomId = string.Empty;
            _lastCheckedGameObject = null;
        }

        public void SetMoveSurfacePlacingData(SurfacePlacingItemPlacedController controller)
        {
            SetSelectedItem(controller.MainItem);
            _surfacePlacingItemPlaced = controller;
            // The preview takes the moved item's yaw, so rotation starts from its current facing.
            SetRotationAngle(_surfacePlacingItemPlaced.GetCachedTransform().eulerAngles.y);
        }
        
        #region ManualUpdatable

        protected override void OnManualUpdate(float delta)
        {
            _timer -= delta;

            if (_timer <= 0f)
            {
                // When the ray misses, the preview keeps its last position and state.
                _timer = 0.1f;

                RaycastHit hit;
                // The mask leaves out layers 10 and 2, so the moving item on layer 2 is not hit.
                // Trigger colliders are ignored.
                if (PlayerWorldInteractionController.RaycastInCenterCameraIgnorePlayer(out hit, 5f, ~(1 << 10 | 1 << 2), QueryTriggerInteraction.Ignore))
                {
                    var point = hit.point;
                    // Snaps x and z to a 0.05 grid toward zero: 1.23 becomes 1.20, and -1.23
                    // becomes -1.20 because C# % keeps the dividend's sign. Height is kept as hit.
                    point.x = point.x - point.x % 0.05f;
                    point.z = point.z - point.z % 0.05f;

                    CachedTransform.position = point;

                    // The order matters. IsRightSurface, which also sets _currentRoomId, runs only
                    // for faces within 3 degrees of flat, and the overlap box is tested last.
                    var canPlace = hit.collider != null && CheckSurfaceAngle(hit.normal) && IsRightSurface(hit.collider.gameObject) && CheckByBounds();
                    // Color and hint change only when the result flips, not on every tick.
                    if (_canPlace != canPlace)
                    {
                        _canPlace = canPlace;
                        SetTemplateColor(_canPlace ? Color.white : Color.red);

                        if (_surfacePlacingItemPlaced == null)
                        {
                            if (_canPlace)
                            {
                                // Only new purchases show a price, and only while placement is
                                // valid.
                                ShowHint(true, $"{SelectedItem.BaseProperties.ShopPrice.Value} $");
                            }
                            else
                            {
                                ShowHint(false, null);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        public void PlaceItem()
        {
            if (!_canPlace)
            {
                return;
            }

            if (_surfacePlacingItemPlaced != null)
            {
                // Moving: the placed item takes the preview's pose and reports Moved, then an
                // empty-hands selection is requested.
                _surfacePlacingItemPlaced.PlaceAt(CachedTransform.position, CachedTransform.eulerAngles);

                EventBus.Instance.Publish(Topic.InventoryEvents, new BaseEventBusMessage(Topic.InventoryEvents, "SelectEmptyHands"));
            }
            else
            {
                if (HardCurrency.Instance.PayPrice(SelectedItem.BaseProperties.ShopPrice.Value, true))
                {
                    var prefab = AssetResourcesManager.InstantiateFromReferenceScaleSaving(SelectedItem.PrefabsProperties.Prefab);
                    var placedController = prefab.GetComponent<SurfacePlacingItemPlacedController>();

                    // Initialize must come before GetCachedTransform, which returns null until the
                    // transform is cached.
                    placedController.Initialize(SelectedItem);

                    placedController.GetCachedTransform().position = CachedTransform.position;
                    placedController.GetCachedTransform().rotation = CachedTransform.rotation;

                    SoundManager.Instance.PlayGameFxForced("money", 0, 1, false);

                    // Placed makes the manager track and save the new item.
                    EventBus.Instance.Publish(Topic.SurfacePlacingUpdateEvents,
                        new SurfacePlacingUpdateMessage(placedController, SurfacePlacingeUpdateType.Placed));

                    EventBus.Instance.Publish(Topic.HouseEvents,
                        new ItemPlaceMessage(_currentRoomId, SelectedItem));
                    
                    // Analytics are logged only while the player is not at work.
                    if(!GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.PlayerWorkController.IsOnWorkNow())
                        FirebaseAnalytics.LogEvent("PlaceItem", new Parameter[] { new Parameter("item_name", SelectedItem.Names[0]) });
                }
            }
        }

        public void Rotate(bool clockwise)
        {
            // Each step is 15 degrees. _angle is never wrapped, so it can grow past 360.
            _angle += !clockwise ? -15f : 15f;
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

        public void UpdateTemplateColor(bool state)
        {
            SetTemplateColor(state ? Color.white : Color.red);
        }

        /// <summary>
        /// Tests only the overlap box, not the surface kind or angle.
        /// </summary>
        public bool CanPlaceHere()
        {
            return CheckByBounds();
        }

        #region Template Update Methods

        private void SetTemplateColor(Color color)
        {
            for (var i = 0; i < MaterialRenderer.Length; i++)
            {
                var material = MaterialRenderer[i];

                // Covers every material slot of the renderer, unlike the placed item, which
                // recolors only its main material.
                var materials = material.materials;

                foreach (var earnMaterial in materials)
                {
                    earnMaterial.color = color;
                }
            }
        }

        #endregion

        #region Can Build Checks

        private bool CheckByBounds()
        {
            // True when no non-trigger collider outside layer 2 overlaps the box. That includes
            // the surface underneath if the box reaches it.
            return !Physics.CheckBox(CachedTransform.TransformPoint(Bounds.center), Bounds.extents, CachedTransform.rotation, ~(1 << 2),
                QueryTriggerInteraction.Ignore);
        }

        private bool IsRightSurface(GameObject go)
        {
            // For the same object as last time, the cached result and the room id found then are
            // reused.
            if (go == _lastCheckedGameObject)
            {
                return _lastSurfaceCheckResult;
            }

            // Cleared first so a hit that sets no room leaves no old room id behind.
            _currentRoomId = string.Empty;
            _lastCheckedGameObject = go;
            _lastSurfaceCheckResult = (PlaceOnFloor && CheckIfFloor(go)) || (PlaceOnFurniture && CheckIfFurniture(go)) || (PlaceOnOutsideSurface && CheckIfOutsideSurface(go));

            return _lastSurfaceCheckResult;
        }

        private bool CheckSurfaceAngle(Vector3 hitNormal)
        {
            // Accepts only near-flat, upward faces: a normal tilted 2 degrees passes, while one
            // tilted 5 degrees fails.
            return Mathf.Abs(Vector3.Angle(Vector3.up, hitNormal)) < 3f;
        }

        private bool CheckIfFloor(GameObject go)
        {
            var floor = go.GetComponent<FloorController>();

            if (floor != null)
            {
                _currentRoomId = floor.ParentRoom.UniqueId;

                return true;
            }

            return false;
        }

        private bool CheckIfFurniture(GameObject go)
        {
            var worldInteractiveReference = go.GetComponent<BaseWorldInteractiveReference>();

            if (worldInteractiveReference != null)
            {
                // A reference collider stands for its target object, which is checked instead.
                go = worldInteractiveReference.ReferenceObject;
            }

            var isFurnitureItem = go.GetComponent<FurnitureItemPlacedController>() != null
                                  || go.GetComponent<WallFurnitureItemPlacedController>() != null
                                  || go.GetComponent<InteriorPlacerItemPlacedController>() != null;

            if (isFurnitureItem)
            {
                RaycastHit hit;

                // Casts down from 0.1 above the furniture's pivot for up to 3 units on layer 9 to
                // find the floor and its room.
                if (Physics.Raycast(new Ray(go.transform.position + Vector3.up * 0.1f, Vector3.down), out hit, 3f, 512, QueryTriggerInteraction.Ignore))
                {
                    var floor = hit.collider.GetComponent<FloorController>();

                    if (floor != null)
                    {
                        _currentRoomId = floor.ParentRoom.UniqueId;
                    }
                }

                // Furniture counts as a valid surface even when no floor, and so no room, is
                // found.
                return true;
            }

            return false;
        }

        private bool CheckIfOutsideSurface(GameObject go)
        {
            return go.GetComponent<OutsideSurfacePlacementZone>() != null;
        }

        #endregion
    }
}
