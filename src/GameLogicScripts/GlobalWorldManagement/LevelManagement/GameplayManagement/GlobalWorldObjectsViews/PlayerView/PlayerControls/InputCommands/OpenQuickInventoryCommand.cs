/*
 * Input command that requests the quick inventory by publishing a message on the player topic of
 * the event bus.
 */
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;

	using EventBus = CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController.EventBus;

	/// <summary>
	/// Opens quick inventory
	/// </summary>
	public class OpenQuickInventoryCommand : BaseCommand
	{
		public override void Run(object data = null)
		{
			// The data argument is ignored; listeners for "ShowQuickInventory" on PlayerEvents
			// open the quick inventory.
			EventBus.Instance.Publish(Topic.PlayerEvents, new BaseEventBusMessage(Topic.PlayerEvents, "ShowQuickInventory"));
		}
	}
}
