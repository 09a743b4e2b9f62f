/*
 * Describes one playable location built from its JSON entry: the scene it loads, its name, view
 * data, respawn position and float lists for floors and ceilings. The scene is resolved at
 * construction by name from GameScenesManager.ScenesData, so scene data must be registered before
 * any location is built.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GameScenesManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalMapPlaceManagement
{
    public class GameLocation
    {
        public GameSceneData SceneData { get; set; }
        public string Name { get; private set; }
        public Vector3 RespawnPosition { get; private set; }
        public List<float> FloorsData { get; private set; }
        public List<float> CeilingsData { get; private set; }
        public GameLocationViewData LocationViewData { get; private set; }

        public GameLocation(JSONObject locationData)
        {
            var sceneName = locationData["scene"].str;
            // SceneData keeps a public setter, unlike the other properties, so it can be replaced
            // after construction.
            SceneData = GameScenesManager.ScenesData[sceneName];

            Name = MyJsonHelper.GetStringField(locationData, "name");

            LocationViewData = new GameLocationViewData(locationData["location_view_data"]);
            
            RespawnPosition = MyJsonHelper.GetVector3Field(locationData, "respawn_position");

            // Both are read as float lists; this class does not interpret them.
            FloorsData = MyJsonHelper.GetListFloatField(locationData, "floors_data");
            CeilingsData = MyJsonHelper.GetListFloatField(locationData, "ceilings_data");
        }

        public Vector3 LocalToGlobalPosition(Vector3 localPosition)
        {
            return Vector3.zero;
        }
        
        public Vector3 GlobalToLocalPosition(Vector3 globalPosition)
        {
            return Vector3.zero;
        }

    }
}
