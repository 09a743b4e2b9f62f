/*
 * Input command that opens the inventory interaction panel with the inbox content by broadcasting
 * a show-view UI event.
 */
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	using System.Collections.Generic;

	using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;

	using GameDataManagement.CommonGameUi.ConcreteUiEvents;

	using UnityEngine;

	/// <summary>
	/// Opens inventory command
	/// </summary>
	public class OpenInventoryCommand : BaseCommand
	{
		public override void Run(object data = null)
		{
			// Only the custom panel is set here; unlike the equipment command, no button-block
			// state is given.
			Dictionary<string, object> menuConfig = new Dictionary<string, object>()
			{
				{"custom_panel", "InboxPanel"},
			};
			UiEventsBroadcaster.Instance.Publish(UiEventType.ShowUiView, new ShowUiPanelMessage("PlayerInventoryInteractionPanel", menuConfig));
		}
	}
}
