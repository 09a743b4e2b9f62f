/*
 * Creates the global player controller and forwards per-frame updates and save restoration to it.
 */
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities
{
    public class GlobalEntityManager
    {
        public GlobalPlayerController PlayerController { get; private set; }
        public GlobalEntityManager(GlobalWorldController globalWorldController)
        {
            PlayerController = new GlobalPlayerController(globalWorldController);
        }

        public void ManualUpdate(float deltaTime)
        {
            PlayerController.ManualUpdate(deltaTime);
        }

        public void RestoreFromSaveData()
        {
            // Player data is restored first, then the player's current location, always in this
            // order.
            PlayerController.DataSerializationController.RestoreFromSaveData();
            PlayerController.CurrentLocationManager.RestoreFromSaveData();
        }
    }
}
