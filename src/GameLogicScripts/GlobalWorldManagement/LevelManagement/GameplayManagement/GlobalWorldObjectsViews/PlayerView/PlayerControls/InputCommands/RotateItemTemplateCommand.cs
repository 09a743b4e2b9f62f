/*
 * Input command that forwards a placing-template rotation request to the player topic of the event
 * bus.
 */
namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;

	using EventBus = CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController.EventBus;

	/// <summary>
	/// Placing template rotate
	/// </summary>
	public class RotateItemTemplateCommand : BaseCommand
	{
		public override void Run(object data = null)
		{
			// Unlike the other bus commands, the input data is passed on as the message payload
			// for the "RotateTemplate" handler.
			EventBus.Instance.Publish(Topic.PlayerEvents, new BaseEventBusMessage(Topic.PlayerEvents, "RotateTemplate", data));
		}
	}
}
