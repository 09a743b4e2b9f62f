/*
 * Holds the notification widget and shows player notifications that arrive as UI events.
 * Initialize starts the widget, subscribes to ShowNotification events and hides the panel, leaving
 * its visibility to its owner. The subscription lasts until OnManualDestroy, whether the panel is
 * shown or hidden. OnManualUpdate forwards each frame to the widget, whose countdown depends on
 * it.
 */
using System;
using System.Collections.Generic;

using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;

using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public class UiInfoLogTextPanel : UiBasePanelView, IUiEventSubscriber
    {
        [UnityEngine.SerializeField]
        private NotificationWidgetView _notificationWidgetView;

        protected override void OnInitialize(Dictionary<string, object> showParams)
        {
            _notificationWidgetView.Initialize();
            UiEventsBroadcaster.Instance.Subscribe(UiEventType.ShowNotification, this);

            this.Hide();
        }

        public void ShowNotification(string text, float timeout = 3f)
        {
            _notificationWidgetView.ShowNotification(text, timeout);
        }

        public void ReceiveUiEvent(UiEventBase uiEvent)
        {
            // The event is read as UiShowNotificationMessage, and its ShowTime is passed on as the
            // widget's timeout.
            if (uiEvent.MessageType == UiEventType.ShowNotification && uiEvent.MessageName == MessagesNames.ShowPlayerNotification)
            {
                UiShowNotificationMessage msg = uiEvent as UiShowNotificationMessage;
                ShowNotification(msg.MessageText, msg.ShowTime);
            }
        }

        protected override void OnManualUpdate(float deltaTime)
        {
            _notificationWidgetView.ManualUpdate(deltaTime);
        }

        protected override void OnManualDestroy()
        {
            UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.ShowNotification, this);
        }
    }
}
