/*
 * At initialization the view reads SettingsManager's CurrentPreset into eight toggle buttons and a
 * three-state sensitivity button. Each later click refreshes that toggle's label and recomputes
 * the fill of the quality bar. WriteSettings maps every control back onto the preset, saves it and
 * applies it to the running level. Save also shows a log message, and Save and exit also publishes
 * a SaveGame event. The buttons must be initialized before InitSettings sets their states.
 */
using System.Collections.Generic;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GameDataManagement.CommonGameUi.UtilityWidgetsUi;
using CoreScripts;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi
{
    /// <summary>
    /// Settings panel: loads the current preset into the toggles, keeps labels and the quality bar
    /// in step as they change, and writes everything back only when Save or Save and exit is
    /// clicked.
    /// </summary>
    public class UiSettingsView : UiBaseWidgetView, IUiButtonLinkedView
    {

        /// <summary>
        /// Fill sprite showing what share of the six graphics toggles sit in their higher setting;
        /// UpdateProgressBar sets it.
        /// </summary>
        [SerializeField] private UISprite _progressSprite;

        [Space]
        [SerializeField] private LanguageSelector _languageSelectorWidget;

        [SerializeField] private UiToggleButton _musicToggleButton;
        [SerializeField] private UiToggleButton _soundToggleButton;
        [SerializeField] private UiToggleButton _shadowsButton;
        [SerializeField] private UiToggleButton _grassButton;
        [SerializeField] private UiToggleButton _renderingButton;
        [SerializeField] private UiToggleButton _fpsLimitButton;
        [SerializeField] private UiToggleButton _textureResButton;
        [SerializeField] private UiToggleButton _screenResButton;
        [SerializeField] private UiButtonController _saveButton;
        [SerializeField] private UiButtonController _saveAndExitButton;

        /// <summary>
        /// The three states of this button carry the sensitivity value that WriteSettings stores in
        /// ControlSensivity.
        /// </summary>
        [SerializeField] private StateButtonController _sensetivityButton;


        protected override void OnInitialize()
        {
            _saveButton.Initialize(this);
            _saveAndExitButton.Initialize(this);
            _languageSelectorWidget.Initialize();
            _musicToggleButton.Initialize(this);
            _soundToggleButton.Initialize(this);
            _textureResButton.Initialize(this);
            _shadowsButton.Initialize(this);
            _grassButton.Initialize(this);
            _renderingButton.Initialize(this);
            _screenResButton.Initialize(this);
            _fpsLimitButton.Initialize(this);

            //sensitivity
            List<ButtonStateData> buttonStates = new List<ButtonStateData>();
            // The state order gives the mapping: index 0 is 0.0, index 1 is 3.0 and index 2 is
            // 4.0. InitSettings relies on this order when it calls ApplyState by index. Each label
            // is the localized prefix plus an English suffix.
            string sensetivityText = Localization.Get("control_options-control_sensivity");
            buttonStates.Add(new ButtonStateData(string.Empty, sensetivityText + " :Low", 0.0f));
            buttonStates.Add(new ButtonStateData(string.Empty, sensetivityText + " :Medium", 3.0f));
            buttonStates.Add(new ButtonStateData(string.Empty, sensetivityText + " :High", 4.0f));

            // The states are supplied before Initialize, and before InitSettings chooses a state
            // by index.
            _sensetivityButton.SetStates(buttonStates);
            _sensetivityButton.Initialize(this);

            // The preset is loaded last, after every button has been initialized.
            InitSettings();
        }

        private void InitSettings()
        {
            SettingsManager settingsManager = GameManager.Instance.DataManager.ResourcesManager.SettingsManager;

            // Music and sound toggles are on when the preset is not muted, so the flag is inverted
            // both here and in WriteSettings.
            _musicToggleButton.SetState(!settingsManager.CurrentPreset.MuteMusic);
            _musicToggleButton.SetLabelText(Localization.Get("options-music") + ":" + (settingsManager.CurrentPreset.MuteMusic ? "Off" : "On"));
            _soundToggleButton.SetState(!settingsManager.CurrentPreset.MuteSounds);
            _soundToggleButton.SetLabelText(Localization.Get("options-sound") + ":" + (settingsManager.CurrentPreset.MuteSounds ? "Off" : "On"));
            // Any nonzero shadows quality or grass amount shows the toggle as on.
            _shadowsButton.SetState(settingsManager.CurrentPreset.GraphicsSettings.ShadowsQuality != 0);
            _shadowsButton.SetLabelText(Localization.Get("video_options-shadows") + ":" + (settingsManager.CurrentPreset.GraphicsSettings.ShadowsQuality == 0 ? "Off" : "On"));
            _grassButton.SetState(settingsManager.CurrentPreset.GraphicsSettings.GrassAmount != 0);
            _grassButton.SetLabelText(Localization.Get("video_options-grass_amount") + ":" + (settingsManager.CurrentPreset.GraphicsSettings.GrassAmount == 0 ? "Off" : "On"));
            _renderingButton.SetState(settingsManager.CurrentPreset.GraphicsSettings.UseDefferedRendering);
            _renderingButton.SetLabelText(Localization.Get("video_options-use_deferred") + ":" + (!settingsManager.CurrentPreset.GraphicsSettings.UseDefferedRendering ? "Off" : "On"));
            // The fps limit toggle is on when UseFpsLimit is true, and its label then reads "30";
            // when the toggle is off the label reads "60".
            _fpsLimitButton.SetState(settingsManager.CurrentPreset.GraphicsSettings.UseFpsLimit);
            _fpsLimitButton.SetLabelText(Localization.Get("video_options-fps_limit") + ":" + (!settingsManager.CurrentPreset.GraphicsSettings.UseFpsLimit ? "60" : "30"));
            _textureResButton.SetState(settingsManager.CurrentPreset.GraphicsSettings.UseFullTextureRes);
            _textureResButton.SetLabelText(Localization.Get("video_options-texture_res") + ":" + (!settingsManager.CurrentPreset.GraphicsSettings.UseFullTextureRes ? "Low" : "High"));
            _screenResButton.SetState(settingsManager.CurrentPreset.GraphicsSettings.UseFullScreenRes);
            _screenResButton.SetLabelText(Localization.Get("video_options-screen_res") + ":" + (!settingsManager.CurrentPreset.GraphicsSettings.UseFullScreenRes ? "Low" : "High"));
            // The bar is refreshed only after every graphics toggle has its loaded state.
            UpdateProgressBar();

            // Exact float comparison against the three values written by WriteSettings. Any other
            // stored value matches no branch, and the button keeps whatever state it had.
            float sensetivity = settingsManager.CurrentPreset.ControlSensivity;
            if (sensetivity == 0.0f)
            {
                _sensetivityButton.ApplyState(0);
            }
            else if (sensetivity == 3.0f)
            {
                _sensetivityButton.ApplyState(1);
            }
            else if (sensetivity == 4.0f)
            {
                _sensetivityButton.ApplyState(2);
            }
        }

        /// <summary>
        /// Counts the graphics toggles in their higher setting, and divides by six. The fps limit
        /// toggle counts when it is off. Example: texture and shadows on, fps limit off, the rest
        /// off gives 3, so the fill is 3 / 6 = 0.5.
        /// </summary>
        private void UpdateProgressBar()
        {
            int onStateCount = 0;
            float allButtonsCount = 6.0f;

            if (_textureResButton.IsOnState())
            {
                onStateCount++;
            }
            if (_shadowsButton.IsOnState())
            {
                onStateCount++;
            }
            if (_grassButton.IsOnState())
            {
                onStateCount++;
            }
            if (_renderingButton.IsOnState())
            {
                onStateCount++;
            }
            if (_screenResButton.IsOnState())
            {
                onStateCount++;
            }
            if (!_fpsLimitButton.IsOnState())
            {
                onStateCount++;
            }

            // Keeps the ratio at or below 1.
            if (onStateCount > allButtonsCount)
            {
                onStateCount = (int)allButtonsCount;
            }

            _progressSprite.fillAmount = (float)onStateCount/allButtonsCount;
        }
        
        /// <summary>
        /// Shadows are written as 2 when on and 0 when off, and grass as 1 or 0. A preset with
        /// shadows quality 1 therefore loads as on and is saved back as 2.
        /// </summary>
        private void WriteSettings()
        {
            SettingsManager settingsManager = GameManager.Instance.DataManager.ResourcesManager.SettingsManager;

            settingsManager.CurrentPreset.MuteMusic = !_musicToggleButton.IsOnState();
            settingsManager.CurrentPreset.MuteSounds = !_soundToggleButton.IsOnState();
            settingsManager.CurrentPreset.GraphicsSettings.ShadowsQuality = (_shadowsButton.IsOnState()) ? 2 : 0;
            settingsManager.CurrentPreset.GraphicsSettings.GrassAmount = (_grassButton.IsOnState()) ? 1 : 0;
            settingsManager.CurrentPreset.GraphicsSettings.UseDefferedRendering = _renderingButton.IsOnState();
            settingsManager.CurrentPreset.GraphicsSettings.UseFpsLimit = _fpsLimitButton.IsOnState();
            settingsManager.CurrentPreset.GraphicsSettings.UseFullTextureRes = _textureResButton.IsOnState();
            settingsManager.CurrentPreset.GraphicsSettings.UseFullScreenRes = _screenResButton.IsOnState();
            // The state data was given as float literals in OnInitialize, so this unboxing cast to
            // float matches.
            settingsManager.CurrentPreset.ControlSensivity = (float) _sensetivityButton.GetCurrentStateData().Data;
            // The preset is saved first and then applied to the current level.
            settingsManager.SaveSettings();

            GameManager.Instance.DataManager.ResourcesManager.SettingsManager.ApplySettingsInGameLevel();
        }

        /// <summary>
        /// The label text is taken from IsOnState at click time. Every click, including the two
        /// save buttons, ends by refreshing the quality bar.
        /// </summary>
        public void ButtonClicked(UiButtonController button)
        {
            if (button == _saveButton)
            {
                _saveButton.TweenPressAnimation();
                SaveButtonClicked();
            }
            else if (button == _saveAndExitButton)
            {
                _saveAndExitButton.TweenPressAnimation();
                WriteSettings();
                // Unlike Save, this path shows no log message. It publishes SaveGame right after
                // writing the settings.
                EventBus.Instance.Publish(Topic.SaveGame, new BaseEventBusMessage(Topic.SaveGame, "SaveGame", null));
            }
            else if (button == _musicToggleButton)
            {
                _musicToggleButton.SetLabelText(Localization.Get("options-music") + ":" + (!_musicToggleButton.IsOnState() ? "Off" : "On"));
            }
            else if (button == _soundToggleButton)
            {
                _soundToggleButton.SetLabelText(Localization.Get("options-sound") + ":" + (!_soundToggleButton.IsOnState() ? "Off" : "On"));
            }
            else if (button == _textureResButton)
            {
                _textureResButton.SetLabelText(Localization.Get("video_options-texture_res") + ":" + (!_textureResButton.IsOnState() ? "Low" : "High"));
            }
            else if (button == _shadowsButton)
            {
                _shadowsButton.SetLabelText(Localization.Get("video_options-shadows") + ":" + (!_shadowsButton.IsOnState() ? "Off" : "On"));
            }
            else if (button == _grassButton)
            {
                _grassButton.SetLabelText(Localization.Get("video_options-grass_amount") + ":" + (!_grassButton.IsOnState() ? "Off" : "On"));
            }
            else if (button == _renderingButton)
            {
                _renderingButton.SetLabelText(Localization.Get("video_options-use_deferred") + ":" + (!_renderingButton.IsOnState() ? "Off" : "On"));
            }
            else if (button == _screenResButton)
            {
                _screenResButton.SetLabelText(Localization.Get("video_options-screen_res") + ":" + (!_screenResButton.IsOnState() ? "Low" : "High"));
            }
            else if (button == _fpsLimitButton)
            {
                _fpsLimitButton.SetLabelText(Localization.Get("video_options-fps_limit") + ":" + (!_fpsLimitButton.IsOnState() ? "60" : "30"));
            }
            UpdateProgressBar();
        }

        /// <summary>
        /// Writes and applies the settings, then shows a localized confirmation through the UI log
        /// text event.
        /// </summary>
        private void SaveButtonClicked()
        {
            WriteSettings();
            string msg = Localization.Get("ui-optins_saved");
            UiEventsBroadcaster.Instance.Publish(UiEventType.ShowLogText, new UiShowLogTextMessage("ShowLogText", msg));
        }

        /// <summary>
        /// Press and release events are not used here.
        /// </summary>
        public void ButtonPressed(UiButtonController button, bool pressed)
        {
        }
    }
}
