namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerStats
{
	using System;
	using DataSerializationManagement;
	using GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
	using GlobalAmbienceManagement.DateTimeManagement;
	using UnityEngine;

	/// <summary>
	/// Player stats controller
	/// </summary>
	public class PlayerStatsController
	{
		#region references

		private GlobalPlayerController _globalPlayer;

		#endregion

		/// <summary>
		/// Gets or sets the start game time.
		/// </summary>
		public DateTime StartGameTime{ get; set; }

		/// <summary>
		/// Gets or sets the total seconds played also including the time when the player was offline.
		/// </summary>
		public TimeSpan TimeDiffSinceLastLogin{ get; set; }

		/// <summary>
		/// Gets or sets the total seconds played.
		/// </summary>
		public int TotalSecondsPlayed { get; set; }

		/// <summary>
		/// Gets or sets the total in game days.
		/// </summary>
		public int TotalInGameDays { get; set; }
		
		
		public PlayerStatsController(GlobalPlayerController globalPlayerController)
		{
			_globalPlayer = globalPlayerController;
		}
		

		#region save/load methods

		/// <summary>
		/// Restores stat from save model
		/// </summary>
		public void RestoreFromSaveModel(PlayerSaveModel saveModel)
		{
			//system
			StartGameTime = DateTime.Now;
			TotalSecondsPlayed = saveModel.TotalSecondsPlayed;
			// The day count is derived from saved seconds. Example: 2500 seconds with a
			// 1200-second cycle gives 2 days after flooring.
			TotalInGameDays = Mathf.FloorToInt(
				saveModel.TotalSecondsPlayed / GameTimeController.Instance.GetFullCycleTime());
		}

		#endregion
	}
}
