/*
 * Swaps the global RenderSettings fog around one camera's render so that other cameras keep their
 * own fog. OnPreRender saves the current fog flag, start and end distances and color, then writes
 * this component's values. OnPostRender writes the saved values back. GameCameraController may
 * rewrite the public fields between frames.
 */
using UnityEngine;

namespace GameLogicScripts.GameVisualManagement.GameCameras
{
    /// <summary>
    /// Purpose: attach to the camera you want to have fog on this layer
    /// uses its own fog properties only while this camera renders
    /// </summary>
    [AddComponentMenu("Rendering/CameraFogLayer")]
    [RequireComponent(typeof(Camera))]
    public class CameraFogLayer : MonoBehaviour
    {
        public Color FogColor;
        public float FogStartDistance;
        public float FogEndDistance;

        private bool _previosFogState;
        private float _prevFogStartDist;
        private float _prevFogEndDist;
        private Color _prevFogColor;

        private void OnPreRender()
        {
            _previosFogState = RenderSettings.fog;

            RenderSettings.fog = enabled;

            _prevFogStartDist = RenderSettings.fogStartDistance;
            _prevFogEndDist = RenderSettings.fogEndDistance;
            _prevFogColor = RenderSettings.fogColor;

            RenderSettings.fogStartDistance = FogStartDistance;
            RenderSettings.fogEndDistance = FogEndDistance;
            RenderSettings.fogColor = FogColor;

            // Linear mode fades between the start and end distances. The mode is not among the
            // saved values, so it stays Linear after OnPostRender.
            RenderSettings.fogMode = FogMode.Linear;
        }

        private void OnPostRender()
        {
            RenderSettings.fog = _previosFogState;
            RenderSettings.fogStartDistance = _prevFogStartDist;
            RenderSettings.fogEndDistance = _prevFogEndDist;
            RenderSettings.fogColor = _prevFogColor;
        }
    }
}
