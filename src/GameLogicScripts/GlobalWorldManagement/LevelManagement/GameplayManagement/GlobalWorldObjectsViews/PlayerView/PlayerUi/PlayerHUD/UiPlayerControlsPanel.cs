/*
 * Hosts the player's HUD widgets and switches which ones are shown according to the player's
 * controls mode. OnInitialize initializes every widget, starts in the Off mode and then listens
 * for UiModeChange events. An event named "PlayerControlsMode" carries the new mode to
 * SetControlsMode. The owner drives per-frame work through OnManualUpdate and must call
 * OnManualDestroy to stop listening.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.GlobalPlayerUi;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkUi;
using GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.DateTimeManagement.GameTimeUi;
using GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.TemperatureManagement.GameTemperatureUi;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
	public class UiPlayerControlsPanel : UiBasePanelView, IUiEventSubscriber
	{
		[SerializeField]
		private UiMoneyWidgetView _moneyWidgetView;
	
		[SerializeField]
		private UiLocationCurrentWorkQuestsView _currentQuestsView;
		
		[SerializeField]
		private UiActionButtonsView _actionButtons;
		
		[SerializeField]
		private UiGroundplacedButtonsView _groundplacedButtons;
		
		[SerializeField]
		private UiCommonPlayerControlsView _commonPlayerControlsView;
		
		[SerializeField]
		private UiGameTimeWidgetView _gameTimeWidgetView;
		
		[SerializeField]
		private UiGameDateWidgetView _gameDateWidgetView;
		
		[SerializeField]
		private UiGameTemperatureWidgetView _gameTemperatureWidgetView;
		
		/// <summary>
		/// Widgets are initialized before SetControlsMode because it calls Disable on them.
		/// Subscribing last means no mode change can arrive before the panel has a starting state.
		/// </summary>
		protected override void OnInitialize(Dictionary<string, object> showParams)
		{
			_moneyWidgetView.Initialize();

			_currentQuestsView.Initialize();
		
			_actionButtons.Initialize();
		
			_groundplacedButtons.Initialize();
			
			_commonPlayerControlsView.Initialize();
			
			_gameTimeWidgetView.Initialize();
			
			_gameDateWidgetView.Initialize();
			
			_gameTemperatureWidgetView.Initialize();

			SetControlsMode(PlayerControlsMode.Off);

			UiEventsBroadcaster.Instance.Subscribe(UiEventType.UiModeChange, this);
		}

		/// <summary>
		/// Enables the action buttons on every show, whatever the current mode, including Off.
		/// </summary>
		protected override void OnShow()
		{
			_actionButtons.Enable();
		}

		/// <summary>
		/// Money, quests, action buttons and common controls are shown in every mode except Off.
		/// Ground-placed buttons are shown only in ConstructionItem and InteriorPlacerItem, which
		/// differ just by SetMode(true) or SetMode(false). EmptyHands and MeleeItem give the same
		/// layout. Time, date and temperature widgets are never toggled here, and a mode not listed
		/// leaves every widget as it was.
		/// </summary>
		private void SetControlsMode(PlayerControlsMode controlsMode)
		{
			if (controlsMode == PlayerControlsMode.Off)
			{
				_moneyWidgetView.Disable();
				_currentQuestsView.Disable();
				_actionButtons.Disable();
				_groundplacedButtons.Disable();
				_commonPlayerControlsView.Disable();
			}
			else if (controlsMode == PlayerControlsMode.EmptyHands)
			{
				_moneyWidgetView.Enable();
				_currentQuestsView.Enable();
				_actionButtons.Enable();
				_groundplacedButtons.Disable();
				_commonPlayerControlsView.Enable();
			}
			else if (controlsMode == PlayerControlsMode.MeleeItem)
			{
				_moneyWidgetView.Enable();
				_currentQuestsView.Enable();
				_actionButtons.Enable();
				_groundplacedButtons.Disable();
				_commonPlayerControlsView.Enable();
			}
			else if (controlsMode == PlayerControlsMode.ConstructionItem)
			{
				_moneyWidgetView.Enable();
				_currentQuestsView.Enable();
				_actionButtons.Enable();
				_groundplacedButtons.Enable();
				_groundplacedButtons.SetMode(true);
				_commonPlayerControlsView.Enable();
			}
			else if (controlsMode == PlayerControlsMode.InteriorPlacerItem)
			{
				_moneyWidgetView.Enable();
				_currentQuestsView.Enable();
				_actionButtons.Enable();
				_groundplacedButtons.Enable();
				_groundplacedButtons.SetMode(false);
				_commonPlayerControlsView.Enable();
			}
		}

		public void ReceiveUiEvent(UiEventBase uiEvent)
		{
			if (uiEvent.MessageType == UiEventType.UiModeChange)
			{
				if (uiEvent.MessageName == "PlayerControlsMode")
				{
					UiModeChangeMessage message = uiEvent as UiModeChangeMessage;

					// A missing description, or one that is not a PlayerControlsMode, falls back
					// to Off, which hides the controls instead of keeping the previous layout.
					PlayerControlsMode mode = message.ModeDescription is PlayerControlsMode
						? (PlayerControlsMode) message.ModeDescription
						: PlayerControlsMode.Off;

					SetControlsMode(mode);
				}
			}
		}

		/// <summary>
		/// Only action buttons, quests, time, date and temperature need per-frame updates.
		/// </summary>
		protected override void OnManualUpdate(float deltaTime)
		{
			_actionButtons.ManualUpdate(deltaTime);
			_currentQuestsView.ManualUpdate(deltaTime);
			_gameTimeWidgetView.ManualUpdate(deltaTime);
			_gameDateWidgetView.ManualUpdate(deltaTime);
			_gameTemperatureWidgetView.ManualUpdate(deltaTime);
		}

		/// <summary>
		/// Of the child widgets, only the common controls view gets ManualDestroy from here.
		/// </summary>
		protected override void OnManualDestroy()
		{
			UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.UiModeChange, this);
			_commonPlayerControlsView.ManualDestroy();
		}
	}
}
