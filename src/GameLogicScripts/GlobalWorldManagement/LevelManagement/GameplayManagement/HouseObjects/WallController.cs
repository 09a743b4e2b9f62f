/*
 * Wraps a wall's InteractiveSurface, passing initialization, room assignment and save/restore
 * through to that surface. It puts the surface's save model inside a WallSaveModel that carries
 * the wall id. After RestoreFromSaveModel, the restored model object is kept and updated on later
 * saves, so its stored id wins over the UniqueId field.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public class WallController : MonoBehaviour
    {
        [SerializeField] private InteractiveSurface _interactiveSurface;
        public string UniqueId;
        
        private WallSaveModel _saveModel;
        
        public InteractiveSurface InteractiveSurface
        {
            get { return _interactiveSurface; }
        }
        
        public RoomController ParentRoom { get; private set; }

        public void Initialize()
        {
            InteractiveSurface.Initialize();
        }
        
        public void RestoreFromSaveModel(WallSaveModel saveModel)
        {
            _saveModel = saveModel;
            
            // The save model must carry a surface model, and WallSaveModel sets one only when its
            // data has a surface key.
            InteractiveSurface.RestoreFromSaveModel(_saveModel.InteractiveSurfaceSaveModel);
        }
        
        public WallSaveModel GetSaveModel()
        {
            // UniqueId is copied only when the model is first created; later calls refresh just
            // the surface part.
            if (_saveModel == null)
            {
                _saveModel = new WallSaveModel();
                _saveModel.UniqueId = UniqueId;
            }

            _saveModel.InteractiveSurfaceSaveModel = InteractiveSurface.GetSaveModel();
            return _saveModel;
        }
        
        public void SetParentRoom(RoomController parent)
        {
            ParentRoom = parent;
            // The parent is also passed to the surface, so the wall and its surface report the
            // same room.
            _interactiveSurface.SetParentRoom(parent);
        }
        
        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor. It reuses an
        /// InteractiveSurface already on the object or adds one, then marks it as a wall.
        /// </summary>
        private void Reset()
        {
            _interactiveSurface = GetComponent<InteractiveSurface>();
            if (InteractiveSurface == null)
            {
                _interactiveSurface = gameObject.AddComponent<InteractiveSurface>();
            }

            _interactiveSurface.BuildingPart = BuildingPart.Wall;
        }
    }
}
