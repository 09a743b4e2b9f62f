/*
 * Drives a paint roller held by the player. Every 0.25 s while interacting, or 0.5 s when idle, a
 * centre-screen raycast lets UpdateLineOfSightGameObject classify the object in view as a
 * paintable surface or a paint bucket. It sets CanInteract, CanGetPaintFromBucket and a hint, and
 * binds the object through SetInteractiveObject. Each frame in interact state, OnManualUpdate
 * advances that object's progress, publishes it to the UI, and tints and scales the roller between
 * endpoints set by RecalcPaintRollerTargetScaleAndColor. At full progress
 * InteractionProgressFinished either spends one charge on a surface or refills _retriesLeft to
 * _maxRetries from a bucket, then clears the target so the next raycast evaluates it again.
 */
using System;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.SoundManagement;
using DG.Tweening;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers
{
    public class PaintRollerToolController : ToolBaseController
    {
        public MeshRenderer RollerMeshRenderer;
        /// <summary>
        /// Set true when a bucket in view can fill the roller, either with a different colour or to
        /// top up charges, and false when a paintable surface is in view. In every other case it
        /// keeps its last value.
        /// </summary>
        public bool CanGetPaintFromBucket { get; private set; }
        public bool CanInteract { get; private set; }
        /// <summary>
        /// Paint charges left. Each finished surface spends one and a finished bucket resets it to
        /// _maxRetries. While it is 0, surfaces are refused with the need-paint hint.
        /// </summary>
        private int _retriesLeft;
        /// <summary>
        /// Charges per fill, read from the tool's InteractionCoefficient in OnItemSet. The default
        /// of 1 applies until an item is set.
        /// </summary>
        private int _maxRetries = 1;
        /// <summary>
        /// Countdown to the next raycast. SetInteractState zeroes it so the next update rescans at
        /// once.
        /// </summary>
        private float _timer;
        private bool _isInteractState;
        private GameObject _lineOfSightGameObject;
        private IBaseWorldInteractiveObject _lineOfSightWorldInteractiveObject;
        /// <summary>
        /// Interaction flag stored by SetInteractiveObject, which is -1 when none is passed.
        /// InteractionProgressFinished and the per-frame tint check it to tell painting from
        /// refilling.
        /// </summary>
        private int _objectInteractiveType;
        private Material _rollerMaterial;
        private ItemBase _currentPaintItem;
        /// <summary>
        /// Colour of the paint on the roller. Only a finished bucket changes it, and it is compared
        /// with a bucket's colour to allow refilling with a different paint.
        /// </summary>
        private Color _currentPaintColor = Color.cyan;
        /// <summary>
        /// Start and end points of the per-frame colour and scale interpolation, captured by
        /// RecalcPaintRollerTargetScaleAndColor.
        /// </summary>
        private Color _targetColorAfterRetry;
        private Vector3 _targetScaleAfterRetry;
        private Color _colorBeforeRetry;
        private Vector3 _scaleBeforeRetry;
        /// <summary>
        /// Roller scale when fully loaded. Spent charges move it back toward Vector3.one.
        /// </summary>
        private readonly Vector3 _maxScale = new Vector3(1, 1.5f, 1.5f);

        #region Initialize

        /// <summary>
        /// Switches active use of the tool on or off. It cancels and clears any bound object and
        /// zeroes the timer, so the next update rescans at once. With interactState true, the
        /// target found there has StartInteract called through SetInteractiveObject.
        /// </summary>
        public void SetInteractState(bool interactState)
        {
            _isInteractState = interactState;
            SetInteractiveObject(null, null);
            _timer = 0;
        }
    
        /// <summary>
        /// Takes the renderer's material instance and starts it white at unit scale with no
        /// charges, so the roller looks empty until a bucket fills it.
        /// </summary>
        protected override void OnInitialize()
        {
            _rollerMaterial = RollerMeshRenderer.material;
            _rollerMaterial.color = Color.white;
            _retriesLeft = 0;
            RollerMeshRenderer.gameObject.transform.localScale = Vector3.one;
        }

        protected override void OnItemSet()
        {
            // The int cast drops any fractional part of the coefficient, so a value of 2.7 would
            // give two charges per fill.
            _maxRetries = (int) SelectedItem.HandyToolsProperties.InteractionCoefficient;
        }

        #endregion

        protected override void OnManualUpdate(float delta)
        {
            // Raycasting is throttled: the timer counts down by frame time, and a rescan runs only
            // once it reaches 0. It then restarts at 0.25 s while interacting or 0.5 s when idle.
            _timer -= delta;
            if (_timer <= 0)
            {
                _timer = _isInteractState ? 0.25f : 0.5f;
                UpdateLineOfSightGameObject();
            }

            if (_isInteractState)
            {
                if (_lineOfSightWorldInteractiveObject != null)
                {
                    // Interact returns the accumulated progress, where 1 or more means done. The
                    // value is also sent to the UI progress display every frame.
                    var progress = _lineOfSightWorldInteractiveObject.Interact(delta);
                    UiEventsBroadcaster.Instance.Publish(UiEventType.InteractWithObject, new UiEventBase(UiEventType.InteractWithObject, "UpdateInteractProgress", progress));
                    if (progress >= 1)
                    {
                        InteractionProgressFinished();
                    }
                    else if (progress > 0 && _objectInteractiveType.IsSet(InteractiveObjectTypes.TOOL_INTERACT_PAINT))
                    {
                        // For example, progress 0.5 puts colour and scale halfway between the
                        // values captured before this pass and the targets.
                        _rollerMaterial.color = Color.Lerp(_colorBeforeRetry, _targetColorAfterRetry, progress);
                        RollerMeshRenderer.transform.localScale = Vector3.Lerp(_scaleBeforeRetry, _targetScaleAfterRetry, progress);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the result of a completed interaction. Painting spends one charge. A bucket
        /// copies its item and colour, tweens the roller to that colour and to _maxScale over 0.2 s
        /// with DOTween, and refills to _maxRetries. The final clear also calls CancelInteract on
        /// the finished object and nulls _lineOfSightGameObject, so the next raycast treats the
        /// same object as new.
        /// </summary>
        private void InteractionProgressFinished()
        {
            if (_objectInteractiveType.IsSet(InteractiveObjectTypes.TOOL_INTERACT_PAINT))
            {
                _retriesLeft--;
                _lineOfSightWorldInteractiveObject.FinishInteract();
            }
            
            if (_objectInteractiveType.IsSet(InteractiveObjectTypes.TOOL_INTERACT_GET_PAINT))
            {
                GetColorFromBucket();
                _lineOfSightWorldInteractiveObject.FinishInteract();
                _rollerMaterial.DOColor(_currentPaintColor, 0.2f);
                RollerMeshRenderer.gameObject.transform.DOScale(_maxScale, 0.2f);
                _retriesLeft = _maxRetries;
            }

            SetInteractiveObject(null, null);
        }
        
        /// <summary>
        /// Only a PaintBucketInteractive supplies paint. Any other object leaves the current paint
        /// item and colour unchanged.
        /// </summary>
        private void GetColorFromBucket()
        {
            var paintBucketInteractive = _lineOfSightWorldInteractiveObject as PaintBucketInteractive;
            if (paintBucketInteractive != null)
            {
                _currentPaintItem = paintBucketInteractive.MainItem;
                _currentPaintColor = paintBucketInteractive.MainItem.SurfaceProperties.Color;
            }
        }
        
        /// <summary>
        /// Re-evaluates only when the raycast hits a different object than last time; hitting the
        /// same object returns early so an ongoing interaction keeps running. A new object is first
        /// unbound through SetInteractiveObject, which cancels the previous interaction. It is then
        /// checked in order: paintable surface, paint bucket, otherwise a generic hint from
        /// GetHintMessageWhenCantInteract. A miss or a non-interactive object hides the hint and
        /// clears the target.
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
                            if (interactiveType.IsSet(InteractiveObjectTypes.TOOL_INTERACT_PAINT))
                            {
                                CanGetPaintFromBucket = false;
                                var surfaceObject = _lineOfSightGameObject.GetComponent<InteractiveSurface>();
                                // Because && binds tighter than ||, this accepts a surface that is
                                // not WithHoles, or one that is WithHoles while
                                // CheckHolesIsPuttied returns true. Otherwise the hint asks for
                                // the holes first.
                                if (surfaceObject.CurrentSurfaceState == SurfaceState.WithHoles && surfaceObject.CheckHolesIsPuttied() || surfaceObject.CurrentSurfaceState != SurfaceState.WithHoles)
                                {
                                    surfaceObject.CurrentInteractionType = interactiveType;
                                    if (_retriesLeft > 0)
                                    {
                                        // A holed surface that passed the check is painted
                                        // whatever it already holds. Other surfaces go through the
                                        // building-part and applied-item checks below.
                                        if (surfaceObject.CurrentSurfaceState == SurfaceState.WithHoles)
                                        {
                                            CanInteract = true;
                                            SetInteractiveObject(_lineOfSightGameObject, interactive, InteractiveObjectTypes.TOOL_INTERACT_PAINT, _currentPaintItem);
                                            hintMessage = _lineOfSightWorldInteractiveObject.Hint;
                                        }
                                        else
                                        {
                                            // The paint item must list the surface's building
                                            // part, and its first name must differ from the item
                                            // already applied. Otherwise the hint explains the
                                            // refusal.
                                            if (_currentPaintItem.SurfaceProperties.BuildingParts.Contains(surfaceObject.BuildingPart))
                                            {
                                                if (_currentPaintItem.Names[0] != surfaceObject.AppliedItem.Names[0])
                                                {
                                                    CanInteract = true;
                                                    SetInteractiveObject(_lineOfSightGameObject, interactive, InteractiveObjectTypes.TOOL_INTERACT_PAINT, _currentPaintItem);
                                                    hintMessage = _lineOfSightWorldInteractiveObject.Hint;
                                                }
                                                else
                                                {
                                                    CanInteract = false;
                                                    hintMessage = "ui-hint_already_painted";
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
                                        hintMessage = "ui-hint_need_get_paint_from_bucket";
                                    }
                                }
                                else
                                {
                                    CanInteract = false;
                                    hintMessage = "ui-hint_need_plow_holes";
                                }
                            }
                            else if (interactiveType.IsSet(InteractiveObjectTypes.TOOL_INTERACT_GET_PAINT))
                            {
                                var paintBucketInteractive = _lineOfSightGameObject.GetComponent<PaintBucketInteractive>();
                                // A different colour can always be loaded, even over remaining
                                // charges. The same colour only tops up when charges are below
                                // _maxRetries. In both cases the bucket needs CurrentRetries above
                                // 0.
                                if (_currentPaintColor != paintBucketInteractive.Color)
                                {
                                    CanGetPaintFromBucket = true;
                                    if (paintBucketInteractive.CurrentRetries > 0)
                                    {
                                        CanInteract = true;
                                        // The bucket interaction is started here whether or not
                                        // the player is in interact state.
                                        interactive.StartInteract(SelectedItem.HandyToolsProperties.InteractionCoefficient, InteractiveObjectTypes.TOOL_INTERACT_GET_PAINT);
                                        SetInteractiveObject(_lineOfSightGameObject, interactive, InteractiveObjectTypes.TOOL_INTERACT_GET_PAINT);
                                        hintMessage = interactive.Hint;
                                    }
                                    else
                                    {
                                        CanInteract = false;
                                        hintMessage = "ui-hint_paint_is_over";
                                    }
                                }
                                else if (_retriesLeft != _maxRetries)
                                {
                                    CanGetPaintFromBucket = true;
                                    if (paintBucketInteractive.CurrentRetries > 0)
                                    {
                                        CanInteract = true;
                                        interactive.StartInteract(SelectedItem.HandyToolsProperties.InteractionCoefficient, InteractiveObjectTypes.TOOL_INTERACT_GET_PAINT);
                                        SetInteractiveObject(_lineOfSightGameObject, interactive, InteractiveObjectTypes.TOOL_INTERACT_GET_PAINT);
                                        hintMessage = interactive.Hint;
                                    }
                                    else
                                    {
                                        CanInteract = false;
                                        hintMessage = "ui-hint_paint_is_over";
                                    }
                                }
                                else
                                {
                                    CanInteract = false;
                                    hintMessage = "ui-hint_paint_roller_is_full";
                                }
                            }
                            else
                            {
                                CanInteract = false;
                                hintMessage = GetHintMessageWhenCantInteract(interactiveType);
                            }
                            // Every interactive object not flagged NON_INTERACTIVE ends here with
                            // a visible hint, whether or not interaction is allowed.
                            ShowHint(true, hintMessage);
                            return;
                        }

                        // For an object flagged NON_INTERACTIVE, the bound interactive is dropped
                        // and control falls through to hide the hint.
                        _lineOfSightWorldInteractiveObject = null;
                        CanInteract = false;
                    }
                    else
                    {
                        _lineOfSightWorldInteractiveObject = null;
                        CanInteract = false;
                    }
                }
                else
                {
                    return;
                }
            }

            // Reached on a raycast miss or a non-interactive object. It hides the hint and unbinds
            // the target, cancelling any interaction in progress.
            ShowHint(false, null);
            _objectInteractiveType = InteractiveObjectTypes.NON_INTERACTIVE;
            SetInteractiveObject(null, null);
        }
        
        /// <summary>
        /// The one place the bound target is switched. It cancels the previous interactive, stores
        /// the flag (-1 by default), object and interactive, and sets CanInteract true for a
        /// non-null target. StartInteract receives the tool coefficient, the flag and the optional
        /// item, but only in interact state. Otherwise it runs later, after SetInteractState(true)
        /// clears the target and the next raycast binds it again.
        /// </summary>
        private void SetInteractiveObject(GameObject go, IBaseWorldInteractiveObject interactiveObject, int toolInteractType = -1, ItemBase item = null)
        {
            if (_lineOfSightWorldInteractiveObject != null)
            {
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
                    _lineOfSightWorldInteractiveObject.StartInteract(SelectedItem.HandyToolsProperties.InteractionCoefficient, _objectInteractiveType, item);
                }
            }
        }
        
        /// <summary>
        /// Captures the roller's current colour and scale as the start of the next painting pass
        /// and computes the end from the charges left. targetProgress = 1 - (_retriesLeft - 1) /
        /// _maxRetries blends from full paint toward white and unit scale. With _maxRetries 3 and
        /// _retriesLeft 3 it is 1 - 2/3 ≈ 0.33; with _retriesLeft 1 it is 1, giving white at
        /// Vector3.one. With no charges it stays 0, giving the full paint colour and _maxScale.
        /// </summary>
        public void RecalcPaintRollerTargetScaleAndColor()
        {
            var targetProgress = 0.0f;
            if (_retriesLeft > 0)
            {
                targetProgress = 1.0f - (_retriesLeft - 1) / (float) _maxRetries;
            }
                
            _colorBeforeRetry = _rollerMaterial.color;
            _scaleBeforeRetry = RollerMeshRenderer.transform.localScale;
                    
            _targetColorAfterRetry = Color.Lerp(_currentPaintColor, Color.white, targetProgress);
            _targetScaleAfterRetry = Vector3.Lerp(_maxScale, Vector3.one, targetProgress);
        }
    }
}
