/*
 * Input command that starts using the selected item by publishing a message on the player topic of
 * the event bus.
 */
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;

	using EventBus = CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController.EventBus;

	/// <summary>
	/// Start using selected item command
	/// </summary>
	public class StartUseCommand : BaseCommand
	{
		public override void Run(object data = null)
		{
			// The data argument is ignored; listeners for "StartUse" on PlayerEvents perform the
			// use.
			EventBus.Instance.Publish(Topic.PlayerEvents, new BaseEventBusMessage(Topic.PlayerEvents, "StartUse"));
		}
	}
}
