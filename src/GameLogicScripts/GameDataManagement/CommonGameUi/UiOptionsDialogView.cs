using System.Collections.Generic;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;

namespace GameLogicScripts.GameDataManagement.CommonGameUi
{
    /// <summary>
    /// Options dialog: the settings view, spawned and initialized as the PDA's settings tab does,
    /// in a dialog whose cancel button closes it.
    /// </summary>
    public class UiOptionsDialogView : UiWarningDialogView
    {
        protected override void OnInitialize(Dictionary<string, object> showParams)
        {
            base.OnInitialize(showParams);

            AssetResourcesManager.InstantiateFromReference("SettingsView", MainRoot).GetComponent<UiSettingsView>().Initialize();
        }
    }
}
