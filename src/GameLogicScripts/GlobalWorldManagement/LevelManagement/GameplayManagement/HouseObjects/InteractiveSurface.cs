/*
 * Tracks which finishing item covers one mesh surface (wall, floor or ceiling) and runs a timed
 * tool interaction on it. Awake caches the renderer, then Initialize or RestoreFromSaveModel reads
 * the mesh area and current color. An interaction runs as StartInteract, then repeated Interact
 * calls that report progress, then FinishInteract to apply the tool item or CancelInteract to
 * revert a paint preview. SetState changes the applied item, the SurfaceState and the material
 * together, and remembers the item that was in place before holes appeared. Hole objects passed to
 * SetWallHoles are removed whenever the surface leaves the WithHoles state, and saving stores the
 * pre-hole item instead of the holed one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    /// <summary>
    /// Represent wall, floor or ceiling
    /// For interacting with character's items
    /// </summary>
    public class InteractiveSurface : MonoBehaviour, IBaseWorldInteractiveObject
    {
        public BuildingPart BuildingPart;
        /// <summary>
        /// For painting this is a time per unit of area, multiplied by SurfaceInfo.Area in
        /// StartInteract; for tools other than painting and tiles it is used unchanged.
        /// </summary>
        public float InteractTime = 1f; // Time for applying item to this surface
        /// <summary>
        /// Upper clamp that only applies to the area-based painting duration.
        /// </summary>
        public float MaxInteractTime = 5f;
        /// <summary>
        /// InitializeMainData resets this to ItemBaseNull; SetState never stores the sentinel,
        /// because it substitutes the brick_wall item.
        /// </summary>
        public ItemBase AppliedItem = ItemBase.ItemBaseNull; // Item currently applied to the surface
        public SurfaceState CurrentSurfaceState; // Current state of surface;
        public MeshFilter MeshFilter { get; private set; } // Mesh of surface
        public SurfaceInfo SurfaceInfo { get; private set; } // Information about surface like width and height
        public RoomController ParentRoom { get; private set; }
        private MeshRenderer _renderer;
        /// <summary>
        /// Counts down from _calculatedInteractTime, scaled by _toolCoefficient, and is held at 0
        /// once it runs out.
        /// </summary>
        private float _timer;
        private float _calculatedInteractTime;
        private Color _targetColor;
        private float _toolCoefficient = 1f;
        /// <summary>
        /// Cyan marks that no color has been captured yet; CancelInteract only restores the
        /// renderer color when this differs from cyan.
        /// </summary>
        private Color _sourceColor = Color.cyan;
        private List<BrickHoleInteractive> _holes;
        private ItemBase _toolItem;
        /// <summary>
        /// The item applied just before the surface entered WithHoles; GetSaveModel writes it in
        /// place of the holed item.
        /// </summary>
        private ItemBase _beforeWithHolesItem;
        private bool _isInteractNow;
        /// <summary>
        /// Kept so that repeated saves reuse one object instead of allocating a new one each time.
        /// </summary>
        private InteractiveSurfaceSaveModel _saveModel;

        /// <summary>
        /// Set description for interacting, for example: to add wallpapers
        /// </summary>
        public int CurrentInteractionType { get; set; }

        // Depends of the surface state
        public int InteractiveType
        {
            // Returns a bitmask of the tools accepted in the current state: bare brick takes only
            // cement, a holed wall takes cement plus the three finishing tools, and every finished
            // state takes the finishing tools but not cement.
            get
            {
                switch (CurrentSurfaceState)
                {
                    case SurfaceState.Brick:
                        return ConstHelper.ToolApplyCement;
                    case SurfaceState.WithHoles:
                        return ConstHelper.ToolApplyCement | ConstHelper.ToolPainting | ConstHelper.ToolWallpapering | ConstHelper.ToolSetTile;
                    case SurfaceState.Putty:
                    case SurfaceState.Wallpaper:
                    case SurfaceState.Paint:
                    case SurfaceState.Tile:
                    case SurfaceState.Laminat:
                    case SurfaceState.Carpet:
                        return ConstHelper.ToolPainting | ConstHelper.ToolWallpapering | ConstHelper.ToolSetTile;
                    default:
                        return 1;
                }
            }
        }

        public string Hint
        {
            // The first tool bit found in CurrentInteractionType wins, checked in the order
            // painting, wallpapering, tiles, then cement (WithHoles only); for example, a mask
            // with both the tile and painting bits yields the painting hint.
            get
            {
                switch (CurrentSurfaceState)
                {
                    case SurfaceState.Brick:
                        return "ui-hint_to_putty";
                    case SurfaceState.WithHoles:
                        if (BitmaskHelper.IsSet(CurrentInteractionType, ConstHelper.ToolPainting))
                        {
                            return "ui-hint_to_paint";
                        }
                        if (BitmaskHelper.IsSet(CurrentInteractionType, ConstHelper.ToolWallpapering))
                        {
                            return "ui-hint_to_stick_wallpaper";
                        }
                        if (BitmaskHelper.IsSet(CurrentInteractionType, ConstHelper.ToolSetTile))
                        {
                            return "ui-hint_put_the_tiles";
                        }
                        if (BitmaskHelper.IsSet(CurrentInteractionType, ConstHelper.ToolApplyCement))
                        {
                            return "ui-hint_to_putty";
                        }
                        // No recognised tool bit is set, so there is no hint to show.
                        return String.Empty;
                    case SurfaceState.Putty:
                    case SurfaceState.Wallpaper:
                    case SurfaceState.Paint:
                    case SurfaceState.Tile:
                    case SurfaceState.Laminat:
                    case SurfaceState.Carpet:
                        if (BitmaskHelper.IsSet(CurrentInteractionType, ConstHelper.ToolPainting))
                        {
                            return "ui-hint_to_paint";
                        }
                        if (BitmaskHelper.IsSet(CurrentInteractionType, ConstHelper.ToolWallpapering))
                        {
                            return "ui-hint_to_stick_wallpaper";
                        }
                        if (BitmaskHelper.IsSet(CurrentInteractionType, ConstHelper.ToolSetTile))
                        {
                            return "ui-hint_put_the_tiles";
                        }
                        return  String.Empty;
                    default:
                        return String.Empty;
                }
            }
        }

        /// <summary>
        /// Both initializers and the painting path read _renderer.material, so this GameObject
        /// needs a MeshRenderer and Awake must run before them.
        /// </summary>
        private void Awake()
        {
            _renderer = GetComponent<MeshRenderer>();
        }

        /// <summary>
        /// Used for a fresh surface; RestoreFromSaveModel performs the same setup before it applies
        /// a saved item.
        /// </summary>
        public  void Initialize()
        {
            InitializeMainData();
        }

        /// <summary>
        /// Chooses the duration from the tool bits. Painting scales with area: with InteractTime 1,
        /// an area of 3 gives 3 s, an area of 8 clamps to 5 s and an area of 0.05 clamps to 0.1 s.
        /// Tiles always take 3.5 s.
        /// </summary>
        public void StartInteract(float coefficient = 1f, int interactionType = 0, ItemBase data = null)
        {
            _isInteractNow = true;
            if (BitmaskHelper.IsSet(interactionType, ConstHelper.ToolPainting))
            {
                _calculatedInteractTime = Mathf.Clamp(InteractTime * SurfaceInfo.Area, 0.1f, MaxInteractTime);
            }
            else if (BitmaskHelper.IsSet(interactionType, ConstHelper.ToolSetTile))
            {
                _calculatedInteractTime = 3.5f;// hardcoded
            }
            else
            {
                _calculatedInteractTime = InteractTime;
            }
            _timer = _calculatedInteractTime;
            _toolCoefficient = coefficient;
            // Stored here so that Hint and DoStaffWithTime see the tool bits of the interaction
            // that is running.
            CurrentInteractionType = interactionType;
            if (data != null)
            {
                _toolItem = data;

                if (BitmaskHelper.IsSet(CurrentInteractionType, ConstHelper.ToolPainting))
                {
                    // Captures the color before any tint, so CancelInteract can undo a partial
                    // paint preview.
                    _sourceColor = _renderer.material.color;
                    if (_toolItem.SurfaceProperties.Initialized)
                    {
                        _targetColor = _toolItem.SurfaceProperties.Color;
                    }
                    else
                    {
                        // _targetColor keeps its earlier value in this case, so a later lerp runs
                        // toward that stale color.
                        Debug.LogError($"You try apply item without surface proterties with name: {_toolItem.Names[0]}");
                    }
                }
            }
        }

        /// <summary>
        /// Only reverts the color; _timer and _toolItem are left unchanged, and the next
        /// StartInteract resets them.
        /// </summary>
        public void CancelInteract()
        {
            if (_isInteractNow)
            {
                _isInteractNow = false;
                if (_sourceColor != Color.cyan)
                {
                    _renderer.material.color = _sourceColor;
                }
            }
        }

        /// <summary>
        /// Returns progress as 1 - remaining/total. Example: total 2, coefficient 1.5, deltaTime
        /// 0.5 gives a timer of 1.25 and returns 0.375. Progress is computed before the clamp, so
        /// the final step can overshoot; a timer of -0.25 returns 1.125. This method never calls
        /// FinishInteract; the caller decides when progress is complete.
        /// </summary>
        public float Interact(float deltaTime)
        {
            _timer -= deltaTime * _toolCoefficient;
            var percent = 1 - _timer / _calculatedInteractTime;
            if (_timer <= 0)
            {
                _timer = 0;
            }
            else
            {
                // The color is only updated while time remains; the step that crosses zero leaves
                // the last lerped color until SetState applies the final material.
                DoStaffWithTime(percent);
            }
            return percent;
        }

        /// <summary>
        /// Applies the tool item through SetState with notification, which publishes
        /// SurfaceChanged, then forgets the tool.
        /// </summary>
        public void FinishInteract()
        {
            _isInteractNow = false;
            SetState(_toolItem, true);
            _toolItem = null;
        }

        /// <summary>
        /// Restores without publishing SurfaceChanged; a saved ItemBaseNull becomes the brick_wall
        /// item inside SetState.
        /// </summary>
        public void RestoreFromSaveModel(InteractiveSurfaceSaveModel saveModel)
        {
            InitializeMainData();
            _saveModel = saveModel;
            SetState(saveModel.AppliedItem, false);
        }

        public InteractiveSurfaceSaveModel GetSaveModel()
        {
            if (_saveModel == null)
            {
                _saveModel = new InteractiveSurfaceSaveModel();
            }

            // While holed, the pre-hole item is saved instead, so a reload brings back the earlier
            // finish without the holes.
            _saveModel.AppliedItem = CurrentSurfaceState != SurfaceState.WithHoles ? AppliedItem : _beforeWithHolesItem;
            return _saveModel;
        }

        public void ManualDestroy()
        {
        }

        /// <summary>
        /// Reads the MeshFilter and its SurfaceInfo, whose Area drives the painting duration, and
        /// captures the current renderer color as the revert color.
        /// </summary>
        private void InitializeMainData()
        {
            AppliedItem = ItemBase.ItemBaseNull;
            MeshFilter = GetComponent<MeshFilter>();
            SurfaceInfo = SurfaceHelper.GetSurfaceInfo(MeshFilter);
            _sourceColor = _renderer.material.color;
        }

        /// <summary>
        /// The list is kept by reference rather than copied, so ClearHoles later empties the
        /// caller's list as well. An empty list is stored without changing the state.
        /// </summary>
        public void SetWallHoles(List<BrickHoleInteractive> newHoles)
        {
            // Old hole objects are removed from the wall before a new non-empty set replaces them
            // on a surface that is already holed.
            if (CurrentSurfaceState == SurfaceState.WithHoles && newHoles.Count > 0)
            {
                ClearHoles();
            }

            _holes = newHoles;
            if (_holes.Count > 0)
            {
                SetState(ItemBasePool.Instance.GetItem("with_holes_wall"));
            }
        }

        /// <summary>
        /// The order matters: the pre-hole item must be captured before AppliedItem is overwritten,
        /// and holes must be cleared before CurrentSurfaceState changes.
        /// </summary>
        public void SetState(ItemBase item, bool notifyOnChanged = false)
        {
            if (item == ItemBase.ItemBaseNull)
            {
                item = ItemBasePool.Instance.GetItem("brick_wall");
            }

            var newState = item.SurfaceProperties.SurfaceType;
            // This only fires on entry into WithHoles, so applying holes again while already holed
            // keeps the original pre-hole item.
            if (newState == SurfaceState.WithHoles && CurrentSurfaceState != SurfaceState.WithHoles)
            {
                _beforeWithHolesItem = AppliedItem;
            }

            // Leaving the holed state removes every hole from the wall and empties
            // the list.
            if (CurrentSurfaceState == SurfaceState.WithHoles && newState != SurfaceState.WithHoles)
            {
                ClearHoles();
            }

            CurrentSurfaceState = newState;
            AppliedItem = item;

            // When the item names no material, the renderer keeps its current material and color
            // while the state and AppliedItem still change.
            if (!String.IsNullOrEmpty(AppliedItem.SurfaceProperties.Material))
            {
                _renderer.material = AssetResourcesManager.LoadMaterialFromReference(AppliedItem.SurfaceProperties.Material);
                _renderer.material.color = item.SurfaceProperties.Color;
                // Updating the revert color means a later cancelled paint returns to this new
                // finish.
                _sourceColor = item.SurfaceProperties.Color;
            }

            if (notifyOnChanged)
            {
                // FinishInteract passes true; restoring from a save and applying holes pass false
                // and stay silent.
                EventBus.Instance.Publish(Topic.HouseEvents, new BaseEventBusMessage(Topic.HouseEvents, "SurfaceChanged", this));
            }
        }

        public void SetParentRoom(RoomController parent)
        {
            ParentRoom = parent;
        }

        /// <summary>
        /// Returns true only when every hole is puttied; an empty hole list also returns true.
        /// </summary>
        public bool CheckHolesIsPuttied()
        {
            foreach (var hole in _holes)
            {
                if (!hole.InPuttyState)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Tints only while painting with a Paint item onto a surface already in the Paint state;
        /// percent 0.5 gives the midpoint between the source and target colors.
        /// </summary>
        private void DoStaffWithTime(float percent)
        {
            if (BitmaskHelper.IsSet(CurrentInteractionType, ConstHelper.ToolPainting) &&
                _toolItem.SurfaceProperties.SurfaceType == SurfaceState.Paint &&
                CurrentSurfaceState == SurfaceState.Paint)
            {
                _renderer.material.color = Color.Lerp(_sourceColor, _targetColor, percent);
            }
        }

        /// <summary>
        /// The null guard covers surfaces that never received holes; otherwise each hole is
        /// detached and the shared list is emptied.
        /// </summary>
        private void ClearHoles()
        {
            if (_holes == null)
            {
                return;
            }

            foreach (var hole in _holes)
            {
                hole.RemoveFromWall();
            }

            _holes.Clear();
        }
    }
}
