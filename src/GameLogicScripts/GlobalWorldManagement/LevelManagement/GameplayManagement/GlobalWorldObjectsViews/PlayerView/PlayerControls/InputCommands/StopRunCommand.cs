/*
 * Switches run mode off on the PlayerMovementController passed in at construction whenever Run is
 * called; the data argument is ignored.
 */
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands
{
    public class StopRunCommand : BaseCommand
    {
        private PlayerMovementController _movementController;

        /// <summary>
        /// The controller must not be null, because Run calls it without a check.
        /// </summary>
        public StopRunCommand(PlayerMovementController movementController)
        {
            _movementController = movementController;
        }

        public override void Run(object data = null)
        {
            _movementController.SetRunMode(false);
        }
    }
}
