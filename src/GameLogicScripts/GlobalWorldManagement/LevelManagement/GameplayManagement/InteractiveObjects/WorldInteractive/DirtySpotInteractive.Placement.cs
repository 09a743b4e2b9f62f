/*
 * Holds the saved placement of a dirt spot and places the spot on a surface. DirtySpotSaveModel
 * reads surface id, prefab name, position, rotation and scale from JSON and writes them back under
 * the same keys, so a model built from GetSerializedJson output gets the same values back.
 * Initialize fills a fresh model from the spot's current transform and parent surface.
 * SetNewPosition later moves the spot to a random point and overwrites the saved position.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.SurfaceSystemManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive
{
    public class DirtySpotSaveModel
    {
        public string SurfaceId;
        public string PrefabName;
        public Vector3 Position;
        public Vector3 Rotation;
        public Vector3 Scale;

        /// <summary>
        /// With null data every field keeps its default, null strings and zero vectors; with data,
        /// string fields that are absent fall back to the empty string passed as the default.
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

    [RequireComponent(typeof(Collider))]
    public partial class DirtySpotInteractive : MonoBehaviour, IBaseWorldInteractiveObject
    {
        public void Initialize(string prefabName, string roomId)
        {
            _roomId = roomId;
            _saveModel = new DirtySpotSaveModel();

            // GetComponentInParent searches this object and its ancestors, so the spot must sit
            // under a SurfaceController or this line throws on the null result.
            _saveModel.SurfaceId = GetComponentInParent<SurfaceController>().SurfaceId;
            _saveModel.PrefabName = prefabName;

            // Position is taken in world space, while rotation and scale are local values.
            _saveModel.Position = transform.position;
            _saveModel.Rotation = transform.localEulerAngles;
            _saveModel.Scale = transform.localScale;
        }

        public void SetNewPosition(Vector3 surfacePos, Vector3 spotPos, Vector3 spotSize, Transform parent)
        {
            // Each axis adds a random offset inside a box centred on spotPos with size spotSize:
            // spotPos (0,0,0) and spotSize (2,0,4) add x in [-1,1], y 0 and z in [-2,2] to
            // surfacePos.
            Vector3 newPos = surfacePos;
            newPos.x += Random.Range(spotPos.x - spotSize.x / 2, spotPos.x + spotSize.x / 2);
            newPos.y += Random.Range(spotPos.y - spotSize.y / 2, spotPos.y + spotSize.y / 2);
            newPos.z += Random.Range(spotPos.z - spotSize.z / 2, spotPos.z + spotSize.z / 2);

            _saveModel.Position = newPos;
            // The local position and yaw are applied relative to the current parent, and assigning
            // parent afterwards keeps the resulting world pose, so this order decides where the
            // spot ends up.
            transform.localPosition = newPos;
            // The int overload of Random.Range excludes its upper bound, so the yaw is a whole
            // degree from 0 to 358.
            transform.localRotation = Quaternion.Euler(0, Random.Range(0, 359), 0);
            transform.parent = parent;
        }
    }
}
