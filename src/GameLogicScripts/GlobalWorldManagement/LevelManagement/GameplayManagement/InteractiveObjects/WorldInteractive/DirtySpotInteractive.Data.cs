/*
 * Holds the save-data half of DirtySpotInteractive. A new spot records its surface, prefab and
 * transform into a fresh save model, while a loaded spot adopts an existing model. The room id is
 * kept beside the model, not inside it.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.Evaluators;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive
{
    public partial class DirtySpotInteractive // Handle data load & save
    {
        /// <summary>
        /// Initialize new dirty spot
        /// </summary>
        public void Initialize(string surfaceId, string prefabName, string roomId)
        {
            _roomId = roomId;

            _saveModel = new DirtySpotSaveModel();
            _saveModel.SurfaceId = surfaceId;
            _saveModel.PrefabName = prefabName;
            // Position is in world space while rotation and scale are local, all captured once at
            // creation.
            _saveModel.Position = transform.position;
            _saveModel.Rotation = transform.localEulerAngles;
            _saveModel.Scale = transform.localScale;
        }

        public string GetParentRoomId()
        {
            return _roomId;
        }

        public void SetSaveModel(DirtySpotSaveModel saveModel, string roomId)
        {
            _roomId = roomId;
            _saveModel = saveModel;
        }

        public DirtySpotSaveModel GetSaveModel()
        {
            // Returns the stored instance itself.
            return _saveModel;
        }
    }
}
