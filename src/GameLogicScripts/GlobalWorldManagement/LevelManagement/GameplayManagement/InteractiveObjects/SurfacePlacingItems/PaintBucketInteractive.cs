/*
 * Adds a paint-collecting interaction to a placed paint bucket alongside the grab interaction it
 * inherits. Interaction types are bit flags. When StartInteract's type has the paint bit (128), a
 * timer runs down and each finished interaction uses up one of MaxRetries fills. Otherwise the
 * grab bit (2) hands start, progress, cancel and finish to the base class. The bucket's colour
 * comes from the item's surface properties, the remaining fills are saved with the base save
 * model, and the visible paint surface sinks as fills run out and hides at zero.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using DG.Tweening;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems
{
    public class PaintBucketInteractive : SurfacePlacingItemPlacedController, IBaseWorldInteractiveObject
    {
        private const int GrabInteractFlag = 2;
        private const int GetPaintInteractFlag = 128;

        #region External Data

        /// <summary>
        /// Number of fills a full bucket holds; it is also the divisor for the paint level.
        /// </summary>
        public int MaxRetries = 3;
        public int CurrentRetries { get; private set; }

        [Space, Header("PaintBucket")]
        public float GetPaintInteractTime;

        public Color Color;
        public MeshRenderer TargetMeshRenderer;

        #region Implementation of IBaseWorldInteractiveObject

        public float Interact(float deltaTime)
        {
            // Progress for the paint bit, scaled by the tool coefficient: with
            // GetPaintInteractTime 2, coefficient 1.5 and deltaTime 0.5, the timer goes from 2 to
            // 1.25 and 0.375 is returned; it reaches 1 when the timer hits zero.
            if ((_currentInteractionType & GetPaintInteractFlag) != 0) {
                _timer -= deltaTime * _toolCoefficient;

                if (_timer <= 0) {
                    _timer = 0;
                }

                return 1 - _timer/GetPaintInteractTime;
            } else if ((_currentInteractionType & GrabInteractFlag) != 0) {
                return base.Interact(deltaTime);
            }

            return 0;
        }

        public void CancelInteract()
        {
            // Collecting paint changes nothing until FinishInteract, so cancelling it has nothing
            // to undo.
            if ((_currentInteractionType & GetPaintInteractFlag) != 0) {
                return;
            } else if ((_currentInteractionType & GrabInteractFlag) != 0) {
                base.CancelInteract();
            }
        }

        public void FinishInteract()
        {
            if ((_currentInteractionType & GetPaintInteractFlag) != 0) {
                // Takes one fill and keeps the count within 0..MaxRetries, so finishing on an
                // empty bucket stays at 0.
                CurrentRetries = Mathf.Clamp(CurrentRetries -= 1, 0, MaxRetries);
                RecalcPaintLevel();

                // Tells listeners on the surface-placing topic that the bucket changed.
                EventBus.Instance.Publish(Topic.SurfacePlacingUpdateEvents, new SurfacePlacingUpdateMessage(this, SurfacePlacingeUpdateType.Updated));
            } else if ((_currentInteractionType & GrabInteractFlag) != 0) {
                base.FinishInteract();
            }
        }

        private void RecalcPaintLevel()
        {
            if (CurrentRetries == 0) {
                TargetMeshRenderer.gameObject.SetActive(false);
            } else {
                // Lerps between a full height of 0.46 and 0.028 over 0.2 s: with MaxRetries 3 and
                // 2 fills left, t = 1/3 and the target local y is about 0.316.
                TargetMeshRenderer.transform.DOLocalMoveY(Mathf.Lerp(0.46f, 0.028f, 1f - ((float) CurrentRetries)/MaxRetries), 0.2f);
            }
        }

        public void StartInteract(float coefficient = 1, int interactionType = 0, ItemBase data = null)
        {
            _currentInteractionType = interactionType;

            // The paint bit is checked first, so a type carrying both bits starts a paint
            // interaction.
            if ((interactionType & GetPaintInteractFlag) != 0) {
                _timer = GetPaintInteractTime;
                _toolCoefficient = coefficient;
            }
            else if ((interactionType & GrabInteractFlag) != 0) {
                base.StartInteract(coefficient, interactionType, data);
            }
        }

        public int InteractiveType
        {
            // While the bucket is moving only type 1 is offered; otherwise paint and grab
            // together, 130.
            get { return IsMovingNow ? 1 : GetPaintInteractFlag | GrabInteractFlag; }
        }

        public string Hint
        {
            get { return "ui-hint_collect_the_paint"; }
        }

        #endregion

        #endregion

        #region Inner Data

        private float _timer;

        private int _currentInteractionType;

        private float _toolCoefficient = 1f;

        #endregion

        #region External Construct Abstract Methods

        public override void Initialize(ItemBase mainItem)
        {
            base.Initialize(mainItem);
            // Stores the item's colour in Color and on the material, and starts with every fill
            // available.
            TargetMeshRenderer.material.color = Color = mainItem.SurfaceProperties.Color;
            CurrentRetries = MaxRetries;
        }

        public override void RestoreFromSaveModel(SurfacePlacingItemPlacedSaveModel saveModel)
        {
            base.RestoreFromSaveModel(saveModel);
            // Restores the saved fill count and redraws the paint level to match.
            CurrentRetries = saveModel.PaintBucketRetriesLeft;
            TargetMeshRenderer.material.color = MainItem.SurfaceProperties.Color;
            RecalcPaintLevel();
        }

        public override SurfacePlacingItemPlacedSaveModel GetSaveModel()
        {
            SurfacePlacingItemPlacedSaveModel result = base.GetSaveModel();
            // Extends the base save model with the fills left, which RestoreFromSaveModel reads
            // back.
            result.PaintBucketRetriesLeft = CurrentRetries;


            return result;
        }

        #endregion
    }
}
