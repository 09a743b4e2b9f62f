/*
 * Screen view that adds nothing to UiBaseScreenView, since its initialization hook is empty.
 */
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi
{
    public class UiMainLoadingPauseDialogView : UiBaseScreenView
    {
        protected override void OnInitialize()
        {
        }
    }
}
