/*
 * Loads the text reference files named by the ReferencesNames enum from Resources/References into
 * a name-to-text map when constructed, then publishes itself as Instance. Each constructor call
 * reloads every file and replaces Instance with the newest object. GetReference maps an enum value
 * to its file name and returns the loaded text, or null with an error when that file failed to
 * load.
 */
#pragma warning disable 420
#pragma warning disable 414

using System.Collections.Generic;
using UnityEngine;

namespace CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers
{
	/// <summary>
	/// This is a singleton class
	/// </summary>
	public class ReferencesManager
	{
		/// <summary>
		/// Enum-to-file-name table; only enum values added in the constructor can be looked up, and
		/// others throw KeyNotFoundException in GetReference.
		/// </summary>
		public readonly Dictionary<ReferencesNames, string> ReferenceName = new Dictionary<ReferencesNames, string>();
		public Dictionary<string, string>                   References    = new Dictionary<string, string>();

		public string LocalRefsPath  { get; set; }
		public int    RemoteRefVersion;
		public bool   HaveSavedGameForDebug;

		public int BuildVersion = 5;

		public static ReferencesManager Instance { get; private set; }

		public ReferencesManager()
		{
			ReferenceName.Add(ReferencesNames.Paths, "Paths");
			ReferenceName.Add(ReferencesNames.MoneyShop, "MoneyShop");
			ReferenceName.Add(ReferencesNames.Items, "Items");
			ReferenceName.Add(ReferencesNames.GameSettingsPresets, "GameSettingsPresets");
			ReferenceName.Add(ReferencesNames.ScenesData, "ScenesData");
			ReferenceName.Add(ReferencesNames.SpritesData, "SpritesData");
			ReferenceName.Add(ReferencesNames.StartGameConfiguration, "StartGameConfiguration");
			ReferenceName.Add(ReferencesNames.HousesData, "HousesData");
			ReferenceName.Add(ReferencesNames.WorkQuestsData, "WorkQuestsData");
			ReferenceName.Add(ReferencesNames.GameLocationsData, "GameLocationsData");
			ReferenceName.Add(ReferencesNames.GameWorldTimeData, "GameWorldTimeData");

			// Loading happens before Instance is assigned, so Instance is only published once
			// loading is done.
			LoadReferencesFromLocalTextAssets();

			Instance = this;
		}

		private void LoadReferencesFromLocalTextAssets()
		{
			foreach (var fileInList in ReferenceName.Values)
			{
				var textAsset = Resources.Load<TextAsset>("References/"+ fileInList);
				if (textAsset != null)
				{
					// Missing files are logged and skipped, leaving no key, which GetReference
					// then reports as not found.
					References[fileInList] = Resources.Load<TextAsset>("References/"+fileInList).text;
				}
				else
				{
					Debug.LogError("Error of loading reference file (file not found): " + fileInList);
				}
			}
		}

		public string GetReference(ReferencesNames name)
		{
			var referenceName = ReferenceName[name];
			if (References.ContainsKey(referenceName))
			{
				return References[referenceName];
			}

			Debug.LogError("Reference not found in loaded files: "+ referenceName);
			return null;
		}
	}
}
