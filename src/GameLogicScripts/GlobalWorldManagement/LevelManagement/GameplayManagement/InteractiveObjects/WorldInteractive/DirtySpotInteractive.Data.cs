using CoreScripts.DataManagement.GameUtilitiesManagement.Evaluators;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive
{
    /// <summary>
    /// Persisted placement of one dirt spot; GetSerializedJson writes the same keys the constructor
    /// reads, so a save round-trips.
    /// </summary>
    public class DirtySpotSaveModel
    {
        public string SurfaceId;
        public string PrefabName;
        public Vector3 Position;
        public Vector3 Rotation;
        public Vector3 Scale;

        /// <summary>
        /// With null data every field keeps its default: null strings and zero vectors, including a
        /// zero scale.
        /// </summary>
        public DirtySpotSaveModel(JSONObject data = null)
        {
            if (data != null)
            {
                SurfaceId = MyJsonHelper.GetStringField(data, "surface_id", string.Empty);
                PrefabName = MyJsonHelper.GetStringField(data, "prefab_name", string.Empty);

                Position = MyJsonHelper.GetVector3Field(data, "position");
                Rotation = MyJsonHelper.GetVector3Field(data, "rotation");
                Scale = MyJsonHelper.GetVector3Field(data, "scale");
            }
        }

        /*
         * Json template
         *
         {
            "surface_id": "",
            "prefab_name": "",
            "position": {
                "x": 0,
                "y": 0,
                "z": 0
            },
            "rotation": {
                "x": 0,
                "y": 0,
                "z": 0
            },
            "scale": {
                "x": 0,
                "y": 0,
                "z": 0
            }
         }
         */
        public JSONObject GetSerializedJson()
        {
            JSONObject result = new JSONObject();
            result.AddField("surface_id", SurfaceId);
            result.AddField("prefab_name", PrefabName);

            MyJsonHelper.AddVector3(result, Position, "position");
            MyJsonHelper.AddVector3(result, Rotation, "rotation");
            MyJsonHelper.AddVector3(result, Scale, "scale");

            return result;
        }
    }

    public partial class DirtySpotInteractive // Handle data load & save
    {
        /// <summary>
        /// Initialize new dirty spot
        /// </summary>
        public void Initialize(string surfaceId, string prefabName, string roomId)
        {
            // Position, rotation and scale are captured now, so the transform must already be
            // final.
            _roomId = roomId;

            _saveModel = new DirtySpotSaveModel();
            _saveModel.SurfaceId = surfaceId;
            _saveModel.PrefabName = prefabName;
            _saveModel.Position = transform.position;
            _saveModel.Rotation = transform.localEulerAngles;
            _saveModel.Scale = transform.localScale;
        }

        public string GetParentRoomId()
        {
            return _roomId;
        }

        /// <summary>
        /// The room id is passed separately because it is not part of the save model.
        /// </summary>
        public void SetSaveModel(DirtySpotSaveModel saveModel, string roomId)
        {
            _roomId = roomId;
            _saveModel = saveModel;
        }

        public DirtySpotSaveModel GetSaveModel()
        {
            return _saveModel;
        }
    }
}
