namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerSkills
{
	using System.Collections.Generic;

	using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

	using GameDataManagement.TemplateSystem.Items.ItemBaseManagement;

	/// <summary>
	/// Template for player skill levels
	/// </summary>
	public class LevelTemplate
	{
		/// <summary>
		/// Level tag from language resources
		/// </summary>
		public string LevelTag;

		/// <summary>
		/// Divider for required experience points
		/// </summary>
		public int ExperienceDivider;

		/// <summary>
		/// Points amount to spend after level up
		/// </summary>
		public int PointsReward;

		/// <summary>
		/// Dictionary for items for level up
		/// </summary>
		public Dictionary<ItemBase, int> ItemsReward;

		#region constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public LevelTemplate(string levelTag, JSONObject data)
		{
			// Missing fields fall back to defaults: a divider of 0 and a reward of 1 point.
			LevelTag = levelTag;
			ExperienceDivider = MyJsonHelper.GetIntField(data, "divider", 0);
			PointsReward = MyJsonHelper.GetIntField(data, "points_reward", 1);
			// Keys are item ids from the "item_reward" object and values are counts. Each id is
			// resolved through ItemBasePool below.
			var items = MyJsonHelper.GetDictStringInt(data, "item_reward");
			ItemsReward = new Dictionary<ItemBase, int>();
			// Dictionary.Add throws if two ids resolve to the same ItemBase key, so item ids in
			// the reward must be distinct.
			foreach (var keyValuePair in items)
				ItemsReward.Add(ItemBasePool.Instance.GetItem(keyValuePair.Key), keyValuePair.Value);
		}

		#endregion
	}
}
