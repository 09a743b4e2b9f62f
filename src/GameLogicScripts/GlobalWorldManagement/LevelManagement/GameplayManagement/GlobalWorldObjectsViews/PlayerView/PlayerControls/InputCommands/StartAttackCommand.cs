/*
 * Input command that starts an attack with the selected item by publishing a message on the player
 * topic of the event bus.
 */
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;

	using EventBus = CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController.EventBus;

	/// <summary>
	/// Start attack with selected item command
	/// </summary>
	public class StartAttackCommand : BaseCommand
	{
		public override void Run(object data = null)
		{
			// The data argument is ignored; listeners for "StartAttack" on PlayerEvents perform
			// the attack.
			EventBus.Instance.Publish(Topic.PlayerEvents, new BaseEventBusMessage(Topic.PlayerEvents, "StartAttack"));
		}
	}
}
