/*
 * Shows a map button that is visible only in boat mode. A click on it publishes a UiButtonClicked
 * UI event named "MapButtonClicked" with no payload. OnInitialize must run before clicks are
 * handled.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
	public class UiMapButtonsView : UiBaseWidgetView
	{
		public GameObject InBoatMapButton;

		protected override void OnInitialize()
		{
			UIEventListener.Get(InBoatMapButton).onClick += OnMapButtonClicked;
		}

		public void SetMode(bool inBoatMode)
		{
			InBoatMapButton.SetActive(inBoatMode);
		}

		private void OnMapButtonClicked(GameObject go)
		{
			UiEventsBroadcaster.Instance.Publish(UiEventType.UiButtonClicked,
				new UiEventBase(UiEventType.UiButtonClicked, "MapButtonClicked", null));
		}
	}
}
