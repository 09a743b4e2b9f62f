/*
 * Warning dialog with an extra confirm button. Clicking it starts the inherited animated close
 * with "confirm_button" as the reason.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi
{
    public class UiConfirmDialogView : UiWarningDialogView
    {
        public GameObject ConfirmButton;
        
        protected override void OnInitialize(Dictionary<string, object> showParams)
        {
            base.OnInitialize(showParams);

            // Assigns with =, which replaces any earlier click handler on the button.
            UIEventListener.Get(ConfirmButton).onClick = YesButtonClicked;
        }

        private void YesButtonClicked(GameObject go)
        {
            StartAnimatedClose("confirm_button");
        }
    }
}
