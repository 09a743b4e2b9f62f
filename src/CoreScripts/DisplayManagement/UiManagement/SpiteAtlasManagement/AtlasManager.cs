/*
 * Reads sprite and atlas metadata from the "SpritesData" reference as JSON, then loads each listed
 * atlas prefab and keeps its UIAtlas component for lookup by name. The constructor runs both steps
 * in that order, because LoadAtlases iterates the names that InitSpritesData fills. AtlasNames and
 * SpritesData are static, so every instance shares them. A new AtlasManager replaces the list and
 * overwrites matching sprite entries.
 */
using System.Collections.Generic;

using UnityEngine;

using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace CoreScripts.DisplayManagement.UiManagement.SpiteAtlasManagement
{
    public class AtlasManager
    {
        public static List<string> AtlasNames = new List<string>();
        public static Dictionary<string, SpriteData> SpritesData = new Dictionary<string, SpriteData>();

        /// <summary>
        /// Keyed by the UIAtlas object's name, not by the reference name in AtlasNames, so
        /// GetAtlasByName must be given the former.
        /// </summary>
        private Dictionary<string, UIAtlas> _atlasDictionary = new Dictionary<string, UIAtlas>();

        public AtlasManager()
        {
            InitSpritesData();
            LoadAtlases();
        }

        private void InitSpritesData()
        {
            JSONObject inputJson = new JSONObject(ReferencesManager.Instance.References["SpritesData"]);
            AtlasNames = MyJsonHelper.GetListStringField(inputJson["atlases_data"], "atlases");
            Dictionary<string, JSONObject> spritesDataDict = MyJsonHelper.ConvertToDictStringObject(inputJson, "spritesData");
            foreach (KeyValuePair<string, JSONObject> spritesData in spritesDataDict)
            {
                // Indexer assignment means a repeated key keeps the last entry instead of
                // throwing. Entries from an earlier load that are absent from this JSON stay in
                // the dictionary.
                SpritesData[spritesData.Key] = new SpriteData(spritesData.Value);
            }
        }

        private void LoadAtlases()
        {
            foreach (string atlasName in AtlasNames)
            {
                GameObject atlasPrefab = AssetResourcesManager.LoadPrefabFromReference(atlasName);
                // A prefab that fails to load is logged and skipped. A prefab without a UIAtlas
                // component is skipped with no log.
                if (atlasPrefab != null)
                {
                    UIAtlas atlas = atlasPrefab.GetComponent<UIAtlas>();
                    if (atlas != null)
                        _atlasDictionary[atlas.name] = atlas;
                }
                else
                {
                    Debug.LogError("Atlas " + atlasName + "can't load");
                }
            }
        }

        public UIAtlas GetAtlasByName(string atlasName)
        {
            // An unknown name logs an error and returns null, so callers must check the result.
            if(_atlasDictionary.ContainsKey(atlasName))
                return _atlasDictionary[atlasName];

            Debug.LogError("Atlas " + atlasName  + " not found");
            return null;
        }
    }
}
