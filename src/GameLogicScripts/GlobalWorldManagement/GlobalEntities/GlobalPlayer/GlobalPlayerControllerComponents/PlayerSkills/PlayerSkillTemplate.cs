namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerSkills
{
	using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

	/// <summary>
	/// Template for player skills
	/// </summary>
	public class PlayerSkillTemplate
	{
		/// <summary>
		/// Name item
		/// </summary>
		public string Name;

		/// <summary>
		/// Name item for localization resource
		/// </summary>
		public string LocalizedName;

		/// <summary>
		/// Icon item
		/// </summary>
		public string Icon;

		/// <summary>
		/// Max skill points
		/// </summary>
		public int MaxSkillPoints;
		
		#region constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public PlayerSkillTemplate(JSONObject json)
		{
			// Every field has a default, so a partial skill entry still loads. A MaxSkillPoints of
			// 0 means the skill has no explicit cap, and PlayerSkill then falls back to 100.
			Name = MyJsonHelper.GetStringField(json, "name", string.Empty);
			LocalizedName = MyJsonHelper.GetStringField(json, "localized_name", string.Empty);
			Icon = MyJsonHelper.GetStringField(json, "icon", string.Empty);
			MaxSkillPoints = MyJsonHelper.GetIntField(json, "max_points", 0);
		}
		
		
		#endregion
	}
}
