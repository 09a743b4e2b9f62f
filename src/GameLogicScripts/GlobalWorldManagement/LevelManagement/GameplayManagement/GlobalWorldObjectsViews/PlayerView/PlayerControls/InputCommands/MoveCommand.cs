namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
	using UnityEngine;

	using GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerStats;

	using PlayerViewComponents;


	/// <summary>
	/// Move command
	/// </summary>
	public class MoveCommand : BaseCommand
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
		public MoveCommand(PlayerMovementController movementController)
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
			// Data must be a boxed Vector2. Unboxing null throws NullReferenceException, and any
			// other type throws InvalidCastException.
			_movementController.OnPlayerMove((Vector2) data);
		}
	}
}
