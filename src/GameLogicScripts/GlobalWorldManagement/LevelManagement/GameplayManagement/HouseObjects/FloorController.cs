/*
 * Floor part of a room that delegates to an InteractiveSurface like the ceiling controller, and
 * also puts its GameObject on layer 9 when initialized or restored.
 */
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public class FloorController : MonoBehaviour
    {
        [SerializeField]
        private InteractiveSurface _interactiveSurface;

        public InteractiveSurface InteractiveSurface
        {
            get { return _interactiveSurface; }
        }

        public RoomController ParentRoom { get; private set; }

        public string UniqueId;

        private FloorSaveModel _saveModel;

        public void Initialize()
        {
            InitializeMainData();
            InteractiveSurface.Initialize();
        }

        public void RestoreFromSaveModel(FloorSaveModel saveModel)
        {
            // Applied on the restore path as well, so the layer is set whichever of Initialize or
            // RestoreFromSaveModel runs.
            InitializeMainData();
            _saveModel = saveModel;
            InteractiveSurface.RestoreFromSaveModel(_saveModel.InteractiveSurfaceSaveModel);
        }

        public void SetParentRoom(RoomController parentRoom)
        {
            ParentRoom = parentRoom;
            _interactiveSurface.SetParentRoom(parentRoom);
        }

        /// <summary>
        /// Lazy and reused: the UniqueId is copied only when no model exists yet, while the surface
        /// state is refreshed on every call.
        /// </summary>
        public FloorSaveModel GetSaveModel()
        {
            if (_saveModel == null)
            {
                _saveModel = new FloorSaveModel();
                _saveModel.UniqueId = UniqueId;
            }

            _saveModel.InteractiveSurfaceSaveModel = InteractiveSurface.GetSaveModel();
            return _saveModel;
        }

        private void InitializeMainData()
        {
            gameObject.layer = 9;
        }

        /// <summary>
        /// Unity editor callback on add or reset: finds or adds the InteractiveSurface and marks it
        /// as a floor.
        /// </summary>
        private void Reset()
        {
            _interactiveSurface = GetComponent<InteractiveSurface>();
            if (InteractiveSurface == null)
            {
                _interactiveSurface = gameObject.AddComponent<InteractiveSurface>();
            }

            _interactiveSurface.BuildingPart = BuildingPart.Floor;
        }
    }
}
