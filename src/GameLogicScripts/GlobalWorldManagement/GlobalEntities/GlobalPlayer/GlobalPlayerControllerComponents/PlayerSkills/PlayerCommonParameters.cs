namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerSkills
{
	using System.Collections.Generic;

	using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
	using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;

	/// <summary>
	/// Common parameters for player
	/// </summary>
	public class PlayerCommonParameters
	{
		/// <summary>
		/// Default blueprints
		/// </summary>
		public List<string> DefaultBlueprints { get; private set; }

		/// <summary>
		/// Energy recovery for player on walking
		/// </summary>
		public float EnergyRecoverySpeed { get; private set; }

		/// <summary>
		/// Energy recovery for player sleeping in the bed
		/// </summary>
		public float EnergyRecoverySpeedOnBed { get; private set; }

		#region constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public PlayerCommonParameters(ReferencesManager referencesManager)
		{
			// Reads the "PlayerInitialData" reference as raw JSON text. That entry must exist
			// before this constructor runs.
			var mainCfg = referencesManager.References["PlayerInitialData"];
			var jsonData = new JSONObject(mainCfg);
			DefaultBlueprints = MyJsonHelper.GetListStringField(jsonData, "default_learned_blueprints");
			// Recovery speeds are read directly, with no default, so "common_parameters" and both
			// speed fields must be present in the data.
			var regenData = jsonData["common_parameters"];
			EnergyRecoverySpeed = regenData["energy_recovery_speed"].n;
			EnergyRecoverySpeedOnBed = regenData["energy_recovery_speed_on_bed"].n;
		}

		#endregion
	}
}
