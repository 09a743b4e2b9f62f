/*
 * Input command that asks the inventory to switch to empty hands by publishing a message on the
 * inventory topic of the event bus.
 */
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;

	using EventBus = CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController.EventBus;

	/// <summary>
	/// Cancel placing model command
	/// </summary>
	public class CancelPlaceTemplateCommand : BaseCommand
	{
		public override void Run(object data = null)
		{
			// The data argument is ignored; listeners for "SelectEmptyHands" on InventoryEvents do
			// the actual work.
			EventBus.Instance.Publish(Topic.InventoryEvents, new BaseEventBusMessage(Topic.InventoryEvents, "SelectEmptyHands"));
		}
	}
}
