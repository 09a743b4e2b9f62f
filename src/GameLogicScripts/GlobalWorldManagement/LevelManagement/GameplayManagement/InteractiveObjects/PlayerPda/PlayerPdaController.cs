/*
 * Shows the PDA panel when the tool is activated and hides it when deactivated. The view is
 * created through DisplayManager on the first activation and reused after that.
 */
using CoreScripts.DisplayManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.PlayerPda
{
    public class PlayerPdaController : ToolBaseController
    {
        private UiBasePanelView _pdaUi;

        #region External Methods

        public void ActivateUi()
        {
            if (_pdaUi == null) {
                _pdaUi = DisplayManager.Instance.ShowPanelView("PlayerPdaPanel", null, false);
            } else {
                _pdaUi.Show();
            }
        }

        public void DeactivateUi()
        {
            // _pdaUi is null until ActivateUi has run once.
            _pdaUi.Hide();
        }

        #endregion
    }
}
