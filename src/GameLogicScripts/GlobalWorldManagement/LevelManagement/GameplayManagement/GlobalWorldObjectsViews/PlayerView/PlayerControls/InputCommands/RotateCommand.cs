namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	using UnityEngine;

	using PlayerViewComponents;

	/// <summary>
	/// Rotate command
	/// </summary>
	public class RotateCommand : BaseCommand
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
		public RotateCommand(PlayerMovementController movementController)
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
			// Data must be a boxed Vector2, like the move command.
			_movementController.OnRotation((Vector2) data);
		}
	}
}
