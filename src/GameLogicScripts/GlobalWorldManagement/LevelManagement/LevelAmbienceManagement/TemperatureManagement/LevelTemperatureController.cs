/*
 * Turns the global player's height into a whole-degree temperature and recomputes it on each read.
 * The player controller is taken once, at construction, from GlobalWorldController, so that
 * controller must already be set up.
 */
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement.TemperatureManagement
{
    public class LevelTemperatureController
    {
        /// <summary>
        /// Each unit of height lowers the temperature by 0.05 degrees, and a height of zero gives
        /// zero degrees.
        /// </summary>
        private const float DegreeDeltaPerUnit = -0.05f;
        private readonly GlobalPlayerController _playerModel;
        private int _currentTemperature;

        public LevelTemperatureController()
        {
            _playerModel = GlobalWorldController.Instance.EntityManager.PlayerController;
        }
        
        public int GetCurrentTemperature()
        {
            UpdateTemperature();
            return _currentTemperature;
        }

        private void UpdateTemperature()
        {
            float temperatureDiff = _playerModel.LocalPosition.y;
            // For example, y = 100 gives 100 * -0.05 = -5, and y = -50 gives 2.5, which
            // Mathf.RoundToInt rounds to the even value 2.
            _currentTemperature = Mathf.RoundToInt(temperatureDiff * DegreeDeltaPerUnit); 
        }
    }
}
