using System.Collections.Generic;
using System.Linq;
using CoreScripts;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi
{
    /// <summary>
    /// The errors log opened from the in-game options view: one line per error or exception that
    /// GameErrorsManager collected, oldest first.
    /// </summary>
    public class UiErrorsLogPanel : UiBaseDialogView
    {
        public UILabel ErrorsLabel;
        public GameObject CloseButton;

        protected override void OnInitialize(Dictionary<string, object> showParams)
        {
            UIEventListener.Get(CloseButton).onClick = go => Close();
            var errors = GameManager.Instance.DataManager.Utilities.GameErrorsManager.GameErrors;
            ErrorsLabel.text = string.Join("\n", errors.Select(e => e.ErrorType + ": " + e.Condition));
        }
    }
}
