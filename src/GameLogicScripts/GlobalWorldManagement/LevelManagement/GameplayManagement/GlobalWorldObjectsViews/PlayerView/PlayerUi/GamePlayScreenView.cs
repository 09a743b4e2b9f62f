/*
 * Sets up the gameplay screen: initialization creates the HUD controllers, shows the screen
 * effects panel and publishes the starting UI modes, and closing tears each of them down.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi
{
	/// <summary>
	/// Gameplay HUD screen: owns three plain-object HUD controllers and drives their teardown by
	/// hand. The panels they show sit on this screen, whose panel loop updates them, so only the
	/// full-screen controller is updated here.
	/// </summary>
	public class GamePlayScreenView : UiBaseScreenView
	{
		private UiPlayerFullScreenPanelsController _playerFullScreenPanels;
		private UiCommonHudCotroller _commonHud;
		private UiControlsHudController _controlsHud;

		private UiScreenEffectsPanel _screenEffectsPanel;

		protected override void OnInitialize()
		{
			_playerFullScreenPanels = new UiPlayerFullScreenPanelsController();
			_commonHud = new UiCommonHudCotroller();
			_controlsHud = new UiControlsHudController();
			
			_screenEffectsPanel = ShowPanelView("ScreenEffectsPanel") as UiScreenEffectsPanel;
			// Published after the controllers are built, so any subscription they make while being
			// constructed is in place for these starting modes: full common HUD, character
			// controls and empty hands.
			UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange, new UiModeChangeMessage("CommonHudMode", CommonHudMode.Full));
			UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange, new UiModeChangeMessage("ControlsHudMode", ControlsHudMode.Character));
			UiEventsBroadcaster.Instance.Publish(UiEventType.UiModeChange, new UiModeChangeMessage("PlayerControlsMode", PlayerControlsMode.EmptyHands));
		}

		protected override void OnManualUpdate(float deltaTime)
		{
			_playerFullScreenPanels.ManualUpdate(deltaTime);
		}

		protected override void OnClose()
		{
			// OnClose relies on OnInitialize having run, since every field is dereferenced without
			// a check.
			_playerFullScreenPanels.ManualDestroy();
			_commonHud.ManualDestroy();
			_controlsHud.ManualDestroy();
			_screenEffectsPanel.ManualDestroy();
		}
	}
}
