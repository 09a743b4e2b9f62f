using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents;
using UnityEngine;

namespace GameLogicScripts.GameVisualManagement.Effects
{
    /// <summary>
    /// Camera kickback of the player's view. The kickback is kept in the movement controller's
    /// KickbackVertical and KickbackHorizontal angles, which the controller applies while there is
    /// no look input.
    /// </summary>
    public class CameraShaking : MonoBehaviour
    {
        private PlayerMovementController _movementController;

        public void Initialize(PlayerMovementController movementController)
        {
            _movementController = movementController;
            CancelKickback();
        }

        /// <summary>
        /// Clears both kickback angles, so the view follows the player's input alone. Safe to call
        /// before Initialize.
        /// </summary>
        public void CancelKickback()
        {
            if (_movementController == null)
            {
                return;
            }

            _movementController.KickbackVertical = 0f;
            _movementController.KickbackHorizontal = 0f;
        }
    }
}
