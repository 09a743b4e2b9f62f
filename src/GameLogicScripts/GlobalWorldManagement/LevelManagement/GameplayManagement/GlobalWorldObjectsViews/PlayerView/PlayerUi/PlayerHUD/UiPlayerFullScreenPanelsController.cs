/*
 * Turns ShowUiView events into panel displays through DisplayManager, so any code can open a
 * full-screen panel by publishing an event. The constructor subscribes, so each instance listens
 * from creation until ManualDestroy unsubscribes it.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
	public class UiPlayerFullScreenPanelsController : UiPanelsControllerBase, IUiEventSubscriber
	{
		public UiPlayerFullScreenPanelsController()
		{
			UiEventsBroadcaster.Instance.Subscribe(UiEventType.ShowUiView, this);
		}

		public void ReceiveUiEvent(UiEventBase uiEvent)
		{
			// A "custom_panel" in the show parameters names the panel to show in place of the host panel.
			var message = (ShowUiPanelMessage) uiEvent;
			object customPanel = null;
			// With no show parameters, or with a non-string entry, customPanel is null or fails
			// the cast, and the message's PanelName is used instead.
			message.ShowParams?.TryGetValue("custom_panel", out customPanel);
			DisplayManager.Instance.ShowPanelView(customPanel as string ?? message.PanelName, message.ShowParams);
		}

		protected override void OnManualUpdate(float deltaTime)
		{
		
		}

		protected override void OnManualDestroy()
		{
			UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.ShowUiView, this);
		}
	}
}
