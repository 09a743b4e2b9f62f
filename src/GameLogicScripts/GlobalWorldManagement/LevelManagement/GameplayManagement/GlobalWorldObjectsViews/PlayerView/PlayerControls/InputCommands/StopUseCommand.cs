/*
 * Publishes a "StopUse" message on the PlayerEvents topic of the shared EventBus whenever Run is
 * called; the data argument is ignored. EmptyItemController's interact state leaves interaction
 * when it receives this message.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
    public class StopUseCommand : BaseCommand
    {
            public StopUseCommand()
            {
            }
    
            public override void Run(object data = null)
            {
                EventBus.Instance.Publish(Topic.PlayerEvents,
                    new BaseEventBusMessage(Topic.PlayerEvents, "StopUse"));
            }
    }
}
