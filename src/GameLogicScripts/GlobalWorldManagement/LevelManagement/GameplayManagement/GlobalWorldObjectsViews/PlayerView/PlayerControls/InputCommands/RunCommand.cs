namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	using GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerStats;

	using PlayerViewComponents;

	/// <summary>
	/// Run command
	/// </summary>
	public class RunCommand : BaseCommand
	{
		/// <summary>
		/// Player movement controller reference
		/// </summary>
		private PlayerMovementController _movementController;


		#region constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="movementController">Movement controller reference</param>
		public RunCommand(PlayerMovementController movementController)
		{
			_movementController = movementController;
		}

		#endregion
		

		/// <summary>
		/// Run command method realization
		/// </summary>
		/// <param name="data">Data for realization if needed</param>
		public override void Run(object data = null)
		{
			// Only switches run mode on; this command never turns it off.
			_movementController.SetRunMode(true);
		}
	}
}
