/*
 * Adds a putty-collecting interaction to a placed putty bucket alongside the inherited grab. A
 * type with the putty bit (1024) runs a timer of InteractTime scaled by the tool coefficient, and
 * finishing it only publishes an update message. With the grab bit (2) instead, each call goes to
 * the base class. Unlike the paint bucket, it keeps no use count and adds nothing to the save
 * model.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems
{
    public class PuttyBucketInteractive : SurfacePlacingItemPlacedController, IBaseWorldInteractiveObject
    {
        private const int GrabInteractFlag = 2;
        private const int PuttyInteractFlag = 1024;

        [Space, Header("PuttyBucket")]
        public float InteractTime = 2;

        /// <summary>
        /// Sets defaults of a 2-second interact time and a neutral coefficient of 1.
        /// </summary>
        public PuttyBucketInteractive()
        {
            InteractTime = 2;
            _toolCoefficient = 1f;
        }

        #region Inner Data

        private float _timer;

        private int _currentInteractionType;

        private float _toolCoefficient;

        #endregion

        #region Implementation of IBaseWorldInteractiveObject

        public void StartInteract(float coefficient = 1, int interactionType = 0, ItemBase data = null)
        {
            _currentInteractionType = interactionType;

            // Putty is checked before grab, so a type carrying both bits starts a putty
            // interaction.
            if ((interactionType & PuttyInteractFlag) != 0) {
                _timer = InteractTime;
                _toolCoefficient = coefficient;
            }
            else if ((interactionType & GrabInteractFlag) != 0) {
                base.StartInteract(coefficient, interactionType, data);
            }
        }

        public void FinishInteract()
        {
            if ((_currentInteractionType & PuttyInteractFlag) != 0) {
                // No state changes here; the message only tells listeners the bucket was used.
                EventBus.Instance.Publish(Topic.SurfacePlacingUpdateEvents, new SurfacePlacingUpdateMessage(this, SurfacePlacingeUpdateType.Updated));
            } else if ((_currentInteractionType & GrabInteractFlag) != 0) {
                base.FinishInteract();
            }
        }

        public void CancelInteract()
        {
            // There is nothing to undo for putty, since only FinishInteract reports a use.
            if ((_currentInteractionType & PuttyInteractFlag) != 0) {
                return;
            } else if ((_currentInteractionType & GrabInteractFlag) != 0) {
                base.CancelInteract();
            }
        }

        public float Interact(float deltaTime)
        {
            if ((_currentInteractionType & PuttyInteractFlag) != 0) {
                _timer -= deltaTime * _toolCoefficient;

                if (_timer <= 0)
                {
                    _timer = 0;
                }

                // Example: InteractTime 2, coefficient 1 and deltaTime 0.5 from a full timer leave
                // 1.5 and return progress 0.25.
                return 1 - _timer / InteractTime;
            }
            else if ((_currentInteractionType & GrabInteractFlag) != 0) {
                return base.Interact(deltaTime);
            }

            return 0;
        }

        public int InteractiveType
        {
            // 1 while moving; otherwise putty and grab together, 1026.
            get { return IsMovingNow ? 1 : PuttyInteractFlag | GrabInteractFlag; }
        }

        public string Hint
        {
            get { return "ui-hint_collect_the_putty"; }
        }

        #endregion
    }
}
