/*
 * Shows a flag for the current language and steps through languages on click. OnInitialize builds
 * the language-to-sprite map, reads the current language from SettingsManager and shows its flag.
 * Each click asks SettingsManager to advance to the next language and shows the flag for the
 * language it returns. Both lookups use the indexer, so a language name missing from the map
 * throws KeyNotFoundException.
 */
using System.Collections.Generic;
using CoreScripts;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.UtilityWidgetsUi
{
    public class LanguageSelector : UiBaseWidgetView
    {
        [SerializeField] private UISprite _flagSprite;

        /// <summary>
        /// Maps the language names returned by SettingsManager to sprite names; this must be filled
        /// before either lookup runs.
        /// </summary>
        private Dictionary<string, string> _langToFlag;
        private SettingsManager _settingsManager;

        protected override void OnInitialize()
        {
            UIEventListener.Get(gameObject).onClick += OnWidgetClicked;
            _settingsManager = GameManager.Instance.DataManager.ResourcesManager.SettingsManager;
            // The map has to exist before GetLanguageFromSettings reads from it.
            InitializeSprites();
            GetLanguageFromSettings();
        }

        private void GetLanguageFromSettings()
        {
            _flagSprite.spriteName = _langToFlag[_settingsManager.GetCurrentLanguage()];
        }

        private void OnWidgetClicked(GameObject go)
        {
            // SettingsManager decides the next language and the order of the cycle; this widget
            // only shows the flag for the language it returns.
            string lang = _settingsManager.SetAndReturnNextLanguage();
            _flagSprite.spriteName = _langToFlag[lang];
        }

        private void InitializeSprites()
        {
            _langToFlag = new Dictionary<string, string>();
            _langToFlag["English"] = "Flag_UsEng";
            _langToFlag["Russian"] = "Flag_Russia";
            _langToFlag["Italian"] = "Flag_Italy";
            _langToFlag["German"] = "Flag_Germany";
            _langToFlag["French"] = "Flag_France";
            _langToFlag["Spanish"] = "Flag_Spain";
            _langToFlag["Portuguese"] = "Flag_Portugal";
            _langToFlag["Turkish"] = "Flag_Turkey";
            _langToFlag["Polish"] = "Flag_Poland";
        }
    }
}
