/*
 * Input command that opens the inventory interaction panel in its equipment form by broadcasting a
 * show-view UI event with a config dictionary.
 */
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	using System.Collections.Generic;

	using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;

	using GameDataManagement.CommonGameUi.ConcreteUiEvents;

	using GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement.PlayerInventoryUi;

	using UnityEngine;

	/// <summary>
	/// Opens equipment command
	/// </summary>
	public class OpenEquipmentCommand : BaseCommand
	{
		public override void Run(object data = null)
		{
			// The config names PlayerEquipmentPanel as the custom panel and sets the right button
			// block to its equipment state.
			Dictionary<string, object> menuConfig = new Dictionary<string, object>()
			{
				{"custom_panel", "PlayerEquipmentPanel"},
				{"panel_buttons_state", PlayerInventoryRightButtonBlockState.EquipmentPanel}
			};
			// The data argument is ignored; the same host panel is used by OpenInventoryCommand
			// with a different config.
			UiEventsBroadcaster.Instance.Publish(UiEventType.ShowUiView, new ShowUiPanelMessage("PlayerInventoryInteractionPanel", menuConfig));
		}
	}
}
