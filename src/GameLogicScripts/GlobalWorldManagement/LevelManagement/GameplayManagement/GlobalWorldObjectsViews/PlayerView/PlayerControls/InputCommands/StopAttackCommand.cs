/*
 * Publishes a "StopAttack" message on the PlayerEvents topic of the shared EventBus each time Run
 * is called; the data argument is ignored, and the command keeps no state.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
    public class StopAttackCommand : BaseCommand
    {
        public StopAttackCommand()
        {
        }

        public override void Run(object data = null)
        {
            EventBus.Instance.Publish(Topic.PlayerEvents,
                new BaseEventBusMessage(Topic.PlayerEvents, "StopAttack"));
        }
    }
}
