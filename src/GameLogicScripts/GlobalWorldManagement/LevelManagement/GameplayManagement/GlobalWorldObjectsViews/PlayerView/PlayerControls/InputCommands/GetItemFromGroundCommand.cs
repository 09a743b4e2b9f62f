/*
 * Input command that requests picking up an object by publishing a message on the player topic of
 * the event bus.
 */
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;

	using EventBus = CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController.EventBus;

	/// <summary>
	/// Pickup Object Command
	/// </summary>
	public class GetItemFromGroundCommand : BaseCommand
	{
		public override void Run(object data = null)
		{
			// The data argument is ignored; listeners for "PickupObject" on PlayerEvents do the
			// actual pickup.
			EventBus.Instance.Publish(Topic.PlayerEvents, new BaseEventBusMessage(Topic.PlayerEvents, "PickupObject"));
		}
	}
}
