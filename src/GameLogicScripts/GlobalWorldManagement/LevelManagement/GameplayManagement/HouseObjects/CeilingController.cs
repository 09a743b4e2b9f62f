/*
 * Ceiling part of a room that delegates to an InteractiveSurface. It forwards initialization, the
 * parent room and restored save data to the surface, and wraps the surface's save model with the
 * ceiling's UniqueId.
 */
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public class CeilingController : MonoBehaviour
    {
        [SerializeField]
        private InteractiveSurface _interactiveSurface;

        public InteractiveSurface InteractiveSurface
        {
            get { return _interactiveSurface; }
        }

        public RoomController ParentRoom { get; private set; }

        public string UniqueId;

        private CeilingSaveModel _saveModel;

        public void Initialize()
        {
            InteractiveSurface.Initialize();
        }

        public void RestoreFromSaveModel(CeilingSaveModel saveModel)
        {
            _saveModel = saveModel;
            // The surface model may be null when the saved JSON had no surface field; it is passed
            // on unchanged.
            InteractiveSurface.RestoreFromSaveModel(_saveModel.InteractiveSurfaceSaveModel);
        }

        /// <summary>
        /// Created lazily and then reused, so after a restore the restored UniqueId is kept; the
        /// surface part is refreshed on every call.
        /// </summary>
        public CeilingSaveModel GetSaveModel()
        {
            if (_saveModel == null)
            {
                _saveModel = new CeilingSaveModel();
                _saveModel.UniqueId = UniqueId;
            }

            _saveModel.InteractiveSurfaceSaveModel = InteractiveSurface.GetSaveModel();
            return _saveModel;
        }

        public void SetParentRoom(RoomController parent)
        {
            ParentRoom = parent;
            _interactiveSurface.SetParentRoom(parent);
        }

        /// <summary>
        /// Unity editor callback on add or reset: reuses or adds an InteractiveSurface on this
        /// GameObject and marks it as a ceiling.
        /// </summary>
        private void Reset()
        {
            _interactiveSurface = GetComponent<InteractiveSurface>();
            if (InteractiveSurface == null)
            {
                _interactiveSurface = gameObject.AddComponent<InteractiveSurface>();
            }

            _interactiveSurface.BuildingPart = BuildingPart.Ceiling;
        }
    }
}
