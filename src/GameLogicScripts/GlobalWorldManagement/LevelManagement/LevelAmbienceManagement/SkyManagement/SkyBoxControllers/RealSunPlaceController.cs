/*
 * Keeps this object far out along the reverse of the sun's facing direction, offset from the
 * player, so it stays in the same sky direction wherever the player moves. Initialize must run
 * first; until then updates return at once.
 */
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView;
using UnityEngine;


namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement.SkyManagement.SkyBoxControllers
{
    public class RealSunPlaceController : MonoBehaviour
    {
        public Transform SunTransform;

        public Transform MoonTransform;

        private Transform _playerTransform;
        private Transform _cachedTransform;
        private bool _initialized;


        public void Initialize(PlayerViewController playerView)
        {
            _playerTransform = playerView.transform;
            _cachedTransform = transform;
            _initialized = true;
        }


        public void ManualUpdate(float deltaTime)
        {
            if (!_initialized || _playerTransform == null)
            {
                return;
            }

            // A sun facing (0,0,1) with the player at the origin puts this object at (0,0,-10000).
            _cachedTransform.position = _playerTransform.position - SunTransform.forward * 10000;
        }
    }
}
