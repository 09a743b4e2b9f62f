/*
 * Handles the buttons shown while placing an item on the ground: rotate right, rotate left and
 * cancel. Initialize links all three back to this view, and each click raises its own
 * UiButtonClicked message, so listeners tell them apart by message name. SetMode shows or hides
 * the two rotation buttons together.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public class UiGroundplacedButtonsView : UiBaseWidgetView, IUiButtonLinkedView
    {
        #region Inspector fields

        [SerializeField]
        public UiButtonController RotateRightItemButton;

        [SerializeField]
        public UiButtonController RotateLeftItemButton;

        [SerializeField]
        public UiButtonController CancelButton;

        #endregion

        protected override void OnInitialize()
        {
            RotateRightItemButton.Initialize(this);
            RotateLeftItemButton.Initialize(this);
            CancelButton.Initialize(this);
        }

        public void ButtonClicked(UiButtonController button)
        {
            if (button == RotateRightItemButton)
            {
                UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonClicked, new UiEventBase(UiEventType.UiButtonClicked, MessagesNames.RotateToRightButtonClicked));
            }
            else if (button == RotateLeftItemButton)
            {
                UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonClicked, new UiEventBase(UiEventType.UiButtonClicked, MessagesNames.RotateToLeftButtonClicked));
            }
            else if (button == CancelButton)
            {
                UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonClicked, new UiEventBase(UiEventType.UiButtonClicked, MessagesNames.CancelPlaceButtonClicked));
            }
        }

        /// <summary>
        /// Only clicks matter here; press changes are ignored.
        /// </summary>
        public void ButtonPressed(UiButtonController button, bool pressed)
        {
        }

        public void SetMode(bool withRotationButtons)
        {
            // Rotate right and rotate left always change together, and the cancel button keeps its
            // current state.
            if (withRotationButtons == true)
            {
                RotateRightItemButton.Show();
                RotateLeftItemButton.Show();
            }
            else
            {
                RotateRightItemButton.Hide();
                RotateLeftItemButton.Hide();
            }
        }
    }
}
