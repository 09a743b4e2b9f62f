/*
 * Drives a putty knife held by the player, which alternates between loading putty from a bucket
 * and spreading it on a surface or brick hole. Every 0.25 s while interacting, or 0.5 s idle, a
 * centre-screen raycast lets UpdateLineOfSightGameObject classify the object in view, pick a hint
 * and a sound name, and bind it through SetInteractiveObject. In interact state, binding also
 * starts the work sound and the interaction. Each frame OnManualUpdate advances the bound object's
 * progress and reports it to the UI. At full progress InteractionProgressFinished stops the sound,
 * flips _isFilled and the visible putty mesh, and clears the target, so one load covers one
 * application.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.SoundManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers
{
    public class PuttyKnifeToolController : ToolBaseController
    {
        public MeshRenderer KnifePuttyMeshRenderer;
    
        /// <summary>
        /// Set true when a bucket is targeted with an empty knife, and false when an apply-putty
        /// object is targeted. Other cases keep the last value.
        /// </summary>
        public bool CanGetPuttyFromBucket { get; private set; }
        public bool CanInteract { get; private set; }
        /// <summary>
        /// Whether the knife carries putty. A finished bucket interaction sets it, a finished
        /// application clears it, and it is required before any surface or hole is accepted.
        /// </summary>
        private bool _isFilled;
        private float _timer;
        private bool _isInteractState;
        private GameObject _lineOfSightGameObject;
        private IBaseWorldInteractiveObject _lineOfSightWorldInteractiveObject;
        private int _objectInteractiveType;
        /// <summary>
        /// Items applied to surfaces and to brick holes respectively, loaded once from the pool in
        /// OnInitialize.
        /// </summary>
        private ItemBase _puttyWallItem;
        private ItemBase _puttyHoleItem;
        /// <summary>
        /// Keeps SetInteractiveObject from starting the work sound again while it is already
        /// playing. It is reset wherever the sound is stopped.
        /// </summary>
        private bool _isSoundPlaying;
        /// <summary>
        /// Sound for the current kind of target. It is set while classifying the target and used
        /// both to start and to stop the effect.
        /// </summary>
        private string _currentSoundName;
    
        #region Initialize

        /// <summary>
        /// Switches active use on or off. It cancels and clears the target, stopping its sound, and
        /// zeroes the timer so the next update rescans and binds again under the new state.
        /// </summary>
        public void SetInteractState(bool interactState)
        {
            _isInteractState = interactState;
            SetInteractiveObject(null, null);
            _timer = 0;
        }
    
        protected override void OnInitialize()
        {
            // Both items are looked up by key once. The knife mesh gets the wall putty material
            // and stays hidden until the knife is filled.
            _puttyHoleItem = ItemBasePool.Instance.GetItem("putty_hole");
            _puttyWallItem = ItemBasePool.Instance.GetItem("putty_wall");
            KnifePuttyMeshRenderer.material = AssetResourcesManager.LoadMaterialFromReference(_puttyWallItem.SurfaceProperties.Material);
            KnifePuttyMeshRenderer.gameObject.SetActive(false);
        }

        #endregion

        protected override void OnManualUpdate(float delta)
        {
            _timer -= delta;
            if (_timer <= 0)
            {
                // Raycasts run at most every 0.25 s while interacting and 0.5 s otherwise. The
                // zero set by SetInteractState forces an immediate rescan.
                _timer = _isInteractState ? 0.25f : 0.5f;
                UpdateLineOfSightGameObject();
            }

            if (_isInteractState)
            {
                if (_lineOfSightWorldInteractiveObject != null)
                {
                    var progress = _lineOfSightWorldInteractiveObject.Interact(delta);
                    UiEventsBroadcaster.Instance.Publish(UiEventType.InteractWithObject, new UiEventBase(UiEventType.InteractWithObject, "UpdateInteractProgress", progress));
                    if (progress >= 1)
                    {
                        InteractionProgressFinished();
                    }
                }
            }
        }

        /// <summary>
        /// Stops the work sound first, then applies the outcome by flag. An application empties the
        /// knife and hides the putty mesh; a bucket fills it and shows the mesh; both call
        /// FinishInteract. The final clear nulls _lineOfSightGameObject, so the same object is
        /// evaluated again on the next raycast.
        /// </summary>
        private void InteractionProgressFinished()
        {
            SoundManager.Instance.StopGameFx(_currentSoundName);
            _isSoundPlaying = false;
            if (_objectInteractiveType.IsSet(InteractiveObjectTypes.TOOL_INTERACT_APPLY_PUTTY))
            {
                _isFilled = false;
                KnifePuttyMeshRenderer.gameObject.SetActive(false);
                _lineOfSightWorldInteractiveObject.FinishInteract();
            }
            
            if (_objectInteractiveType.IsSet(InteractiveObjectTypes.TOOL_INTERACT_GET_PUTTY))
            {
                _isFilled = true;
                KnifePuttyMeshRenderer.gameObject.SetActive(true);
                _lineOfSightWorldInteractiveObject.FinishInteract();
            }
    
            SetInteractiveObject(null, null);
        }
    
        /// <summary>
        /// Re-evaluates only when the hit object changes; the same object returns early so an
        /// interaction in progress keeps going. The first SetInteractiveObject call cancels the old
        /// target and stops its sound under the old _currentSoundName. Only after that does a
        /// branch below overwrite the name for the new target.
        /// </summary>
        private void UpdateLineOfSightGameObject()
        {
            if (PlayerWorldInteractionController.RaycastInCenterCameraIgnorePlayer(out var hit) && hit.collider != null)
            {
                if (hit.collider.gameObject != _lineOfSightGameObject)
                {
                    _lineOfSightGameObject = hit.collider.gameObject;
                    SetInteractiveObject(_lineOfSightGameObject, null);
                    var interactive = hit.collider.GetComponent<IBaseWorldInteractiveObject>();
                    if (interactive != null)
                    {
                        var interactiveType = interactive.InteractiveType;
                        if (!interactiveType.IsSet(InteractiveObjectTypes.NON_INTERACTIVE))
                        {
                            string hintMessage;
                            if (interactiveType.IsSet(InteractiveObjectTypes.TOOL_INTERACT_APPLY_PUTTY))
                            {
                                // The sound name is chosen before SetInteractiveObject below, so
                                // the matching effect starts in interact state.
                                _currentSoundName = "plastering";
                                CanGetPuttyFromBucket = false;
                                var surfaceObject = _lineOfSightGameObject.GetComponent<InteractiveSurface>();
                                // Objects flagged for putty but lacking InteractiveSurface are
                                // tried as brick holes below.
                                if (surfaceObject != null)
                                {
                                    // The surface is given the putty interaction type before any
                                    // check, even if it is then refused.
                                    surfaceObject.CurrentInteractionType = InteractiveObjectTypes.TOOL_INTERACT_APPLY_PUTTY;
                                    // Because && binds tighter than ||, this accepts a surface
                                    // that is not WithHoles, or one that is WithHoles while
                                    // CheckHolesIsPuttied returns true. Otherwise the hint asks
                                    // for the holes first.
                                    if (surfaceObject.CurrentSurfaceState == SurfaceState.WithHoles && surfaceObject.CheckHolesIsPuttied() || surfaceObject.CurrentSurfaceState != SurfaceState.WithHoles)
                                    {
                                        if (_isFilled)
                                        {
                                            // A holed surface that passed the check takes wall
                                            // putty without the building-part and applied-item
                                            // checks.
                                            if (surfaceObject.CurrentSurfaceState == SurfaceState.WithHoles)
                                            {
                                                SetInteractiveObject(_lineOfSightGameObject, interactive, InteractiveObjectTypes.TOOL_INTERACT_APPLY_PUTTY, _puttyWallItem);
                                                hintMessage = _lineOfSightWorldInteractiveObject.Hint;
                                            }
                                            else
                                            {
                                                // Wall putty must list the surface's building part
                                                // and differ by first name from the item already
                                                // applied. Otherwise the hint says it is already
                                                // done or cannot go here.
                                                if (_puttyWallItem.SurfaceProperties.BuildingParts.Contains(surfaceObject.BuildingPart))
                                                {
                                                    if (_puttyWallItem.Names[0] != surfaceObject.AppliedItem.Names[0])
                                                    {
                                                        SetInteractiveObject(_lineOfSightGameObject, interactive, InteractiveObjectTypes.TOOL_INTERACT_APPLY_PUTTY, _puttyWallItem);
                                                        hintMessage = _lineOfSightWorldInteractiveObject.Hint;
                                                    }
                                                    else
                                                    {
                                                        CanInteract = false;
                                                        _lineOfSightWorldInteractiveObject = null;
                                                        hintMessage = "ui-hint_already plugged";
                                                    }
                                                }
                                                else
                                                {
                                                    CanInteract = false;
                                                    hintMessage = "ui-hint_cant_apply_here";
                                                }
                                            }
                                        }
                                        else
                                        {
                                            CanInteract = false;
                                            _lineOfSightWorldInteractiveObject = null;
                                            hintMessage = "ui-hint_need_get_putty_in_bucket";
                                        }
                                    }
                                    else
                                    {
                                        CanInteract = false;
                                        _lineOfSightWorldInteractiveObject = null;
                                        hintMessage = "ui-hint_need_plow_holes";
                                    }
                                }
                                else
                                {
                                    // Brick holes take hole putty only with a filled knife and
                                    // while InPuttyState is false. Any other object flagged for
                                    // putty gets an empty hint.
                                    var brickHoleInteractive = hit.collider.gameObject.GetComponent<BrickHoleInteractive>();
                                    if (brickHoleInteractive != null)
                                    {
                                        if (_isFilled)
                                        {
                                            if (!brickHoleInteractive.InPuttyState)
                                            {
                                                SetInteractiveObject(hit.collider.gameObject, interactive, InteractiveObjectTypes.TOOL_INTERACT_APPLY_PUTTY, _puttyHoleItem);
                                                hintMessage = _lineOfSightWorldInteractiveObject.Hint;
                                            }
                                            else
                                            {
                                                CanInteract = false;
                                                _lineOfSightWorldInteractiveObject = null;
                                                hintMessage = "ui-hint_already plugged";
                                            }
                                        }
                                        else
                                        {
                                            CanInteract = false;
                                            _lineOfSightWorldInteractiveObject = null;
                                            hintMessage = "ui-hint_need_get_putty_in_bucket";
                                        }
                                    }
                                    else
                                    {
                                        CanInteract = false;
                                        _lineOfSightWorldInteractiveObject = null;
                                        hintMessage = string.Empty;
                                    }
                                }
                            }
                            else if (interactiveType.IsSet(InteractiveObjectTypes.TOOL_INTERACT_GET_PUTTY))
                            {
                                _currentSoundName = "putty_knife_get_putty";
                                // A filled knife cannot take more putty, so the bucket then shows
                                // an empty hint and is not bound.
                                if (!_isFilled)
                                {
                                    CanGetPuttyFromBucket = true;
                                    SetInteractiveObject(hit.collider.gameObject, interactive, InteractiveObjectTypes.TOOL_INTERACT_GET_PUTTY);
                                    hintMessage = _lineOfSightWorldInteractiveObject.Hint;
                                }
                                else
                                {
                                    CanInteract = false;
                                    _lineOfSightWorldInteractiveObject = null;
                                    hintMessage = string.Empty;
                                }
                            }
                            else
                            {
                                CanInteract = false;
                                _lineOfSightWorldInteractiveObject = null;
                                hintMessage = GetHintMessageWhenCantInteract(interactiveType);
                            }
                            // Every interactive object not flagged NON_INTERACTIVE ends here with
                            // a hint shown, allowed or not.
                            ShowHint(true, hintMessage);
                            return;
                        }
    
                        // Objects flagged NON_INTERACTIVE hide the hint and fall through to clear
                        // the target, as do objects without the interactive component below.
                        _lineOfSightWorldInteractiveObject = null;
                        CanInteract = false;
                        ShowHint(false, null);
                    }
                    else
                    {
                        _lineOfSightWorldInteractiveObject = null;
                        CanInteract = false;
                        ShowHint(false, null);
                    }
                }
                else
                {
                    return;
                }
            }
            
            // Also reached on a raycast miss. The flag is reset and the target unbound, cancelling
            // any running interaction and its sound.
            _objectInteractiveType = InteractiveObjectTypes.NON_INTERACTIVE;
            SetInteractiveObject(null, null);
        }
        
        /// <summary>
        /// The one place the bound target changes. It first stops the current sound and cancels the
        /// old interactive, then stores the flag (-1 by default), object and interactive. For a
        /// non-null target CanInteract becomes true. In interact state the sound is started once
        /// and StartInteract receives the tool coefficient, the flag and the item to apply.
        /// </summary>
        private void SetInteractiveObject(GameObject go, IBaseWorldInteractiveObject interactiveObject, int toolInteractType = -1, ItemBase item = null)
        {
            if (_lineOfSightWorldInteractiveObject != null)
            {
                SoundManager.Instance.StopGameFx(_currentSoundName);
                _isSoundPlaying = false;
                _lineOfSightWorldInteractiveObject.CancelInteract();
            }
    
            _objectInteractiveType = toolInteractType;
            _lineOfSightGameObject = go;
            _lineOfSightWorldInteractiveObject = interactiveObject;
            if (_lineOfSightWorldInteractiveObject != null)
            {
                CanInteract = true;
                if (_isInteractState)
                {
                    if (!_isSoundPlaying)
                    {
                        SoundManager.Instance.PlayGameFxForced(_currentSoundName, 0, 0.5f, true);
                        _isSoundPlaying = true;
                    }
                    
                    _lineOfSightWorldInteractiveObject.StartInteract(SelectedItem.HandyToolsProperties.InteractionCoefficient, _objectInteractiveType, item);
                }
            }
        }
    }
}
