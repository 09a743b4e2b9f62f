/*
 * Builds a player on the shared world-object base by creating its inventory, stats, inbox,
 * save-data and location components, several of which receive this player as their owner.
 */
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.DataSerializationManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.InventoryManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerStats;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer
{
    public class GlobalPlayerController : GlobalObjectController
    {
        public GlobalPlayerController(GlobalWorldController globalWorldController) : base(globalWorldController)
        {
            // The base constructor has already run here, so the world controller and broadcaster
            // exist. Each component constructor can rely only on the player properties assigned
            // above it. For example, the serialization component sees inventory and stats but not
            // yet the location manager.
            InventoryController = new PlayerInventoryController();
            PlayerStatsController = new PlayerStatsController(this);
            InboxController = new PlayerInboxController();
            DataSerializationController = new PlayerDataSerializationController(this);
            CurrentLocationManager = new PlayerCurrentLocationManager(this);
        }

        public PlayerDataSerializationController DataSerializationController { get; private set; }
        public PlayerStatsController PlayerStatsController { get; protected set; }
        public PlayerInventoryController InventoryController { get; protected set; }
        public PlayerInboxController InboxController { get; private set; }
        public PlayerCurrentLocationManager CurrentLocationManager { get; private set; }

        /// <summary>
        /// There is no per-frame player work here, and ManualUpdate still publishes its tick event.
        /// </summary>
        protected override void OnManualUpdate(float deltaTime)
        {
        }
    }
}
