namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	using GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerStats;

	using PlayerViewComponents;

	/// <summary>
	/// Jump command
	/// </summary>
	public class JumpCommand : BaseCommand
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
		public JumpCommand(PlayerMovementController movementController)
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
			// Always jumps with a fixed force of 13; data is ignored.
			_movementController.OnPlayerJump(13f);
		}
	}
}
