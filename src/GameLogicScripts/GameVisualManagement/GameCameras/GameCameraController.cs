/*
 * Applies a player camera mode to the Camera on the same object: clip planes, clear flags,
 * background color and, when the mode asks for it, the fog values of a CameraFogLayer. Initialize
 * caches both components and must run before SetMode; until then GetCamera returns null.
 */
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents;
using UnityEngine;

namespace GameLogicScripts.GameVisualManagement.GameCameras
{
    public class GameCameraController : MonoBehaviour
    {
        public GameCameraType CameraType;
        
        private Camera _gameCamera;
        private CameraFogLayer _cameraFog;

        public void Initialize()
        {
            _gameCamera = GetComponent<Camera>();
            _cameraFog = GetComponent<CameraFogLayer>();
        }

        /// <summary>
        /// A mode aimed at another camera type is ignored. The same mode can therefore be passed to
        /// every controller, and only the matching camera changes.
        /// </summary>
        public void SetMode(PlayerCameraModeBase cameraMode)
        {
            if (CameraType != cameraMode.CameraType)
                return;
            
            _gameCamera.nearClipPlane = cameraMode.StartDrawDistance;
            _gameCamera.farClipPlane = cameraMode.EndDrawDistance;
            _gameCamera.clearFlags = cameraMode.CamClearFlags;
            _gameCamera.backgroundColor = cameraMode.BackgroundColor;
            
            // Only with a CameraFogLayer on the same object. Fog starts at a fraction of the near
            // plane: near 0.3 and percent 2 give a fog start of 0.6.
            if (cameraMode.FogControlFromCameraMode && _cameraFog != null)
            {
                _cameraFog.FogStartDistance = cameraMode.StartDrawDistance * cameraMode.DistPercentWhenStartFog;
                // Fog ends at the far clip plane, so it reaches full strength where geometry stops
                // being drawn.
                _cameraFog.FogEndDistance = cameraMode.EndDrawDistance;
                _cameraFog.FogColor = cameraMode.FogColor;
            }
        }

        public Camera GetCamera()
        {
            return _gameCamera;
        }
    }
}
