/*
 * Models a hole in a wall that is closed with putty through a timed interaction. Initialize is
 * used for a new hole and SetSaveModel for a loaded one; both first fetch the renderer, decal
 * controller and putty material that later steps need. Interact counts the timer down, scaled by
 * the tool coefficient from StartInteract. FinishInteract then switches the hole to the putty
 * material, records the change in the save model and publishes HoleClosed. RemoveFromWall
 * publishes HoleDestroy and destroys the object, while BrickHoleSaveModel holds the data needed to
 * recreate a hole and reads and writes it as JSON.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GameVisualManagement;
using GameLogicScripts.GameVisualManagement.Decals;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive
{
    public class BrickHoleInteractive : MonoBehaviour, IBaseWorldInteractiveObject
    {
        public float InteractTime = 2.0f;
        /// <summary>
        /// Set from the save model on load and by SetPuttyState. Once true, Interact reports no
        /// progress.
        /// </summary>
        public bool InPuttyState;
        
        private float _timer;
        private float _toolCoefficient = 1;
        private BrickHoleSaveModel _saveModel;
        private MeshRenderer _renderer;
        private Material _puttyMaterial;
        private DecalController _decalsController;

        public int InteractiveType
        {
            // The reported type changes once the hole is puttied.
            get { return InPuttyState ? 1 : 512; }
        }
        
        public string Hint
        {
            // Returns the key itself; no localisation lookup happens here.
            get { return "ui-hint_to_putty"; }
        }

        public void Initialize(string prefabName, string surfaceId)
        {
            InitializeMainData();
            _saveModel = new BrickHoleSaveModel();

            InPuttyState = false;
            
            _saveModel.PrefabName = prefabName;
            _saveModel.SurfaceId = surfaceId;
            _saveModel.Position = transform.position;
            // Position is stored in world space but rotation as local Euler angles, and the save
            // model is not refreshed afterwards.
            _saveModel.Rotation = transform.localEulerAngles;
            _saveModel.InPuttyState = InPuttyState;
        }

        public void SetSaveModel(BrickHoleSaveModel saveModel)
        {
            InitializeMainData();
        
            _saveModel = saveModel;
            // Only the putty flag is applied; the transform is not moved to the saved position
            // here.
            InPuttyState = _saveModel.InPuttyState;
            
            if (InPuttyState)
            {
                SetPuttyMaterial();
            }
        }

        public BrickHoleSaveModel GetSaveModel()
        {
            return _saveModel;
        }

        private void InitializeMainData()
        {
            _decalsController = GetComponent<DecalController>();
            _renderer = GetComponent<MeshRenderer>();
            // The material comes from the putty_hole item's surface properties in the item pool.
            _puttyMaterial = AssetResourcesManager.LoadMaterialFromReference(ItemBasePool.Instance.GetItem("putty_hole").SurfaceProperties.Material);
        }

        /// <summary>
        /// Start interact with object
        /// </summary>
        public void StartInteract(float coefficient = 1.0f, int interactionType = 0, ItemBase data = null)
        {
            _timer = InteractTime;
            // A coefficient of 2 makes the timer run twice as fast, halving the time needed.
            _toolCoefficient = coefficient;
        }

        /// <summary>
        /// Finish interact
        /// </summary>
        public void FinishInteract()
        {
            SetPuttyState();
        }

        /// <summary>
        /// Cancel interact 
        /// </summary>
        public void CancelInteract()
        {
        }

        /// <summary>
        /// Interact
        /// </summary>
        /// <param name="deltaTime">Delta time in seconds</param>
        /// <returns>Completion progress, 1 or more when finished</returns>
        public float Interact(float deltaTime)
        {
            // A puttied hole always reports 0 progress, so the interaction cannot complete again.
            if (InPuttyState) return 0;
            
            // With InteractTime 2, coefficient 1.5 and a delta of 0.5, the timer drops to 1.25 and
            // progress is 0.375.
            _timer -= deltaTime * _toolCoefficient;
            var complete = 1 - _timer / InteractTime;
            // Progress is computed before clamping, so the last call can exceed 1: a timer of 0.1
            // minus 0.5 gives -0.4 and returns 1.2.
            if (_timer <= 0)
            {
                _timer = 0;
            }

            return complete;
        }

        public void RemoveFromWall()
        {
            EventBus.Instance.Publish(Topic.HouseEvents, new BaseEventBusMessage(Topic.HouseEvents, "HoleDestroy", this));
            Destroy(gameObject);
        }

        private void SetPuttyState()
        {
            // Keeps a second FinishInteract from publishing HoleClosed again.
            if (!InPuttyState)
            {
                InPuttyState = true;
                _saveModel.InPuttyState = InPuttyState;
                
                SetPuttyMaterial();
                
                EventBus.Instance.Publish(Topic.HouseEvents, new BaseEventBusMessage(Topic.HouseEvents, "HoleClosed", this));
            }
        }

        private void SetPuttyMaterial()
        {
            _renderer.material = _puttyMaterial;
            // After assignment, the renderer's putty material receives the decal material's main
            // texture as _CutoutTexture.
            _renderer.material.SetTexture("_CutoutTexture", _decalsController.Material.mainTexture);
        }
    }
    
    /// <summary>
    /// Store current brick hole state.
    /// </summary>
    public class BrickHoleSaveModel
    {
        public string SurfaceId;
        
        public string PrefabName;
        public Vector3 Position;
        public Vector3 Rotation;

        public bool InPuttyState;

        /// <summary>
        /// Missing text fields default to empty strings and the putty flag to false.
        /// </summary>
        public BrickHoleSaveModel(JSONObject data = null)
        {
            if (data != null)
            {
                SurfaceId = MyJsonHelper.GetStringField(data, "surface_id", string.Empty);
                PrefabName = MyJsonHelper.GetStringField(data, "prefab_name", string.Empty);
                Position = MyJsonHelper.GetVector3Field(data, "position");
                Rotation = MyJsonHelper.GetVector3Field(data, "rotation");
                InPuttyState = MyJsonHelper.GetBoolField(data, "is_puttied", false);
            }
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject result = new JSONObject();
            
            // Keys match the ones the constructor reads.
            result.AddField("surface_id", SurfaceId);
            result.AddField("prefab_name", PrefabName);
            result.AddField("is_puttied", InPuttyState);
            
            MyJsonHelper.AddVector3(result, Position, "position");
            MyJsonHelper.AddVector3(result, Rotation, "rotation");
            

            return result;
        }
    }
}
