/*
 * A cleanable debris object that is removed after a timed interaction. ShardsOfGlassSaveModel
 * stores prefab name, position and rotation and round-trips them through JSON under matching keys.
 * VacuumCleanerGarbageInteractive fills a model from its transform in Initialize or adopts a
 * loaded one in SetSaveModel, and GetSaveModel refreshes position and rotation before returning
 * it. StartInteract arms a timer and Interact reports progress as it counts down. FinishInteract
 * announces the removal on the house event topic and destroys the object.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive
{
    public class ShardsOfGlassSaveModel
    {
        public string PrefabName;
        public Vector3 Position;
        public Vector3 Rotation;


        /// <summary>
        /// Null data leaves a null prefab name and zero vectors for Initialize to fill.
        /// </summary>
        public ShardsOfGlassSaveModel(JSONObject data = null)
        {
            if (data != null)
            {
                PrefabName = MyJsonHelper.GetStringField(data, "prefab_name", string.Empty);
                Position = MyJsonHelper.GetVector3Field(data, "position");
                Rotation = MyJsonHelper.GetVector3Field(data, "rotation");
            }
        }

        /*
         * Json template
         *
         {
         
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
            }
         }
         */
        public JSONObject GetSerializedJson()
        {
            JSONObject result = new JSONObject();
            result.AddField("prefab_name", PrefabName);

            MyJsonHelper.AddVector3(result, Position, "position");
            MyJsonHelper.AddVector3(result, Rotation, "rotation");

            return result;
        }
    }

    public class VacuumCleanerGarbageInteractive : MonoBehaviour, IBaseWorldInteractiveObject
    {
        public float InteractTime = 2f;

        private float _timer;

        private ShardsOfGlassSaveModel _saveModel;
        private float _toolCoefficient = 1;
        #region IBaseWorldInteractiveObject

        public int InteractiveType => 8192;

        public string Hint => "ui-hint_clean_up";

        #endregion

        /// <summary>
        /// Captures the world position and local euler angles of the current transform into a fresh
        /// model.
        /// </summary>
        public void Initialize(string surfaceId, string prefabName)
        {
            _saveModel = new ShardsOfGlassSaveModel();
            _saveModel.PrefabName = prefabName;

            _saveModel.Position = transform.position;
            _saveModel.Rotation = transform.localEulerAngles;
        }

        public void SetSaveModel(ShardsOfGlassSaveModel saveModel)
        {
            _saveModel = saveModel;
        }

        /// <summary>
        /// Throws if neither Initialize nor SetSaveModel has run. Otherwise the returned model
        /// reflects where the object is now, not where it was loaded.
        /// </summary>
        public ShardsOfGlassSaveModel GetSaveModel()
        {
            _saveModel.Position = transform.position;
            _saveModel.Rotation = transform.localEulerAngles;
            return _saveModel;
        }

        #region IBaseWorldInteractiveObject

        public void StartInteract(float coefficient = 1, int interactionType = 0, ItemBase data = null)
        {
            // Interact measures this scaled timer against the unscaled InteractTime, so
            // coefficient 1 gives progress from 0 to 1 over 2 s.
            _timer = InteractTime * coefficient;
        }

        public void FinishInteract()
        {
            // Subscribers get this object as the payload; Unity defers the Destroy that follows
            // until the end of the frame.
            EventBus.Instance.Publish(Topic.HouseEvents, new BaseEventBusMessage(Topic.HouseEvents, 
                "DestroyVacuumCleanerGarbage", this));
            Destroy(gameObject);
        }

        public void CancelInteract()
        {
        }

        public float Interact(float deltaTime)
        {
            _timer -= deltaTime;

            // Clamping at zero holds progress at exactly 1 after time is up; after 1 s of a 2 s
            // interaction the result is 0.5.
            if (_timer <= 0)
            {
                _timer = 0;
            }

            return 1 - (_timer / InteractTime);
        }

        #endregion
    }
}
