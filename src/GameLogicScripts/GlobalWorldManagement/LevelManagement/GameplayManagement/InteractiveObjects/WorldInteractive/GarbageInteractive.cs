/*
 * A pickable garbage object that is removed after the player holds an interaction for a set time.
 * GarbageSaveModel stores prefab name, position and rotation and round-trips them through JSON
 * under matching keys. Initialize builds a model from the current transform, while SetSaveModel
 * adopts a loaded one, and GetSaveModel refreshes position and rotation from the transform before
 * returning it. StartInteract arms a timer and Interact counts it down and reports progress.
 * FinishInteract plays a sound, announces the removal on the house event topic and destroys the
 * object.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.SoundManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive
{
    public class GarbageSaveModel
    {
        public string PrefabName;
        public Vector3 Position;
        public Vector3 Rotation;


        /// <summary>
        /// Null data leaves a default model with a null prefab name and zero vectors, for
        /// Initialize to fill.
        /// </summary>
        public GarbageSaveModel(JSONObject data = null)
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

    public class GarbageInteractive : MonoBehaviour, IBaseWorldInteractiveObject
    {
        public float InteractTime = 1.5f;

        private float _timer;

        private GarbageSaveModel _saveModel;
        /// <summary>
        /// Room the garbage belongs to, returned by GetParentRoomId and set by both Initialize and
        /// SetSaveModel.
        /// </summary>
        private string _roomId;

        #region IBaseWorldInteractiveObject

        public int InteractiveType => 2;

        public string Hint => Localization.Get("ui-hint_take_garbage");

        #endregion

        public void Initialize(string prefabName, string roomId)
        {
            _roomId = roomId;
            _saveModel =new GarbageSaveModel();
            _saveModel.PrefabName = prefabName;

            _saveModel.Position = transform.position;
            _saveModel.Rotation = transform.localEulerAngles;
        }

        public void SetSaveModel(GarbageSaveModel saveModel, string roomId)
        {
            _roomId = roomId;
            _saveModel = saveModel;
        }

        /// <summary>
        /// Throws if neither Initialize nor SetSaveModel has run, because the model is then null.
        /// </summary>
        public GarbageSaveModel GetSaveModel()
        {
            _saveModel.Position = transform.position;
            _saveModel.Rotation = transform.localEulerAngles;
            return _saveModel;
        }

        public string GetParentRoomId()
        {
            return _roomId;
        }

        #region IBaseWorldInteractiveObject

        public void StartInteract(float coefficient = 1, int interactionType = 0, ItemBase data = null)
        {
            // The timer is scaled by the coefficient, but Interact divides by the unscaled
            // InteractTime. With coefficient 1 progress runs from 0 to 1 over 1.5 s; with 0.5 the
            // timer starts at 0.75 and progress starts at 0.5.
            _timer = InteractTime * coefficient;
        }

        public void FinishInteract()
        {
            // Random.Range(1, 3) on ints yields 1 or 2, picking one of two collect sounds.
            SoundManager.Instance.PlayGameFxForced("garbage_collect_" + Random.Range(1, 3), 0F, 1F);

            // Subscribers receive this object as the payload; Unity defers the Destroy that
            // follows until the end of the frame.
            EventBus.Instance.Publish(Topic.HouseEvents,
                new BaseEventBusMessage(Topic.HouseEvents, "DestroyGarbage", this));
            Destroy(gameObject);
        }

        public void CancelInteract()
        {
        }

        public float Interact(float deltaTime)
        {
            _timer -= deltaTime;

            // Clamping at zero holds progress at exactly 1 once time is up; after 0.75 s of a 1.5
            // s interaction the result is 0.5.
            if (_timer <= 0)
            {
                _timer = 0;
            }

            return 1 - (_timer / InteractTime);
        }

        #endregion
    }
}
