namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	using GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerStats;

	using PlayerViewComponents;

	using UnityEngine;

	/// <summary>
	/// Constant rotate
	/// </summary>
	public class RotateConstantCommand : BaseCommand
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
		public RotateConstantCommand(PlayerMovementController movementController)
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
			// Data must be a boxed Vector2; it is forwarded to constant rotation rather than to
			// one-off rotation.
			_movementController.OnConstantRotation((Vector2) data);
		}
	}
}
