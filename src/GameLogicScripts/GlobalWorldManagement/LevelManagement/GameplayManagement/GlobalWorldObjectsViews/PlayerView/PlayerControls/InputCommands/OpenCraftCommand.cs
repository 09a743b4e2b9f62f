/*
 * Input command that opens the crafting view by broadcasting a show-view UI event.
 */
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;

	using GameDataManagement.CommonGameUi.ConcreteUiEvents;

	using UnityEngine;

	/// <summary>
	/// Command to open craft menu
	/// </summary>
	public class OpenCraftCommand : BaseCommand
	{
		public override void Run(object data = null)
		{
			// Requests PlayerCraftPanel with no extra settings; the data argument is ignored.
			UiEventsBroadcaster.Instance.Publish(UiEventType.ShowUiView, new ShowUiPanelMessage("PlayerCraftPanel", null));
		}
	}
}
