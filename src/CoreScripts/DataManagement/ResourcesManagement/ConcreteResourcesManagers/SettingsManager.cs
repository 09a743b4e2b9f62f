/*
 * Owns the current GameSettingsPreset: loads it, keeps it persisted in PlayerPrefs, and pushes its
 * values into Unity, the localization system, the sound manager and the player. On construction, a
 * saved preset is used only if it contains "graphics_settings". Otherwise the "android_default"
 * entry of the bundled presets reference is used, with the device language. The first run and
 * every language change write the preset back through SaveSettings. ApplySettingsInGameLevel needs
 * a running level, because it reads the player from LevelManager.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers.SettingsManagement;
using CoreScripts.DisplayManagement;
using CoreScripts.SoundManagement;
using GameLogicScripts.GameVisualManagement.LodSystem;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView;
using UnityEngine;

namespace CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers
{
    public class SettingsManager
    {
        /// <summary>
        /// PlayerPrefs key that holds the whole preset as a JSON string.
        /// </summary>
        private const string SAVED_SETTINGS_KEY = "SavedGameSettings";
        /// <summary>
        /// Fixed order that SetAndReturnNextLanguage cycles through.
        /// </summary>
        private readonly List<string> _languageKeyList;
        /// <summary>
        /// Screen resolution captured on the first graphics apply. Halving is always computed from
        /// this value, so repeated applies do not keep shrinking the screen.
        /// </summary>
        private Resolution? _nativeResolution;

        public GameSettingsPreset CurrentPreset { get; set; }

        public SettingsManager(ReferencesManager referenceManager)
        {
            _languageKeyList = new List<string>() {"English", "Russian", "Italian", "German", "French", "Spanish", "Portuguese", "Turkish", "Polish"};
            // A stored string without "graphics_settings" is replaced by the bundled default.
            // Unlike the first-run branch, that path does not save the replacement right away.
            if (PlayerPrefs.HasKey(SAVED_SETTINGS_KEY))
            {
                var serializedSettings = PlayerPrefs.GetString(SAVED_SETTINGS_KEY);
                var presetJSON = new JSONObject(serializedSettings);
                if (presetJSON.HasField("graphics_settings"))
                {
                    // Empty language so that the stored CurrentLanguage is used.
                    CurrentPreset = new GameSettingsPreset(presetJSON, string.Empty);
                }
                else
                {
                    var serializedPresets = referenceManager.GetReference(ReferencesNames.GameSettingsPresets);
                    var presetsJSON = new JSONObject(serializedPresets);
                    CurrentPreset = new GameSettingsPreset(presetsJSON["android_default"], GetSystemLanguage());
                }
                Localization.language = CurrentPreset.CurrentLanguage;
            }
            else
            {
                var serializedPresets = referenceManager.GetReference(ReferencesNames.GameSettingsPresets);
                var presetsJSON = new JSONObject(serializedPresets);
                CurrentPreset = new GameSettingsPreset(presetsJSON["android_default"], GetSystemLanguage());
                Localization.language = CurrentPreset.CurrentLanguage;
                // Persists the default so the next start takes the saved-settings branch.
                SaveSettings();
            }
        }

        public void SaveSettings()
        {
            var serializedSettings = CurrentPreset.GetSerializedJson();
            Debug.Log(serializedSettings);
            PlayerPrefs.SetString(SAVED_SETTINGS_KEY, serializedSettings.ToString());
            PlayerPrefs.Save();
        }

        public string GetCurrentLanguage()
        {
            return CurrentPreset.CurrentLanguage;
        }

        /// <summary>
        /// Advances to the next entry of _languageKeyList, wrapping after the last. Examples:
        /// "Turkish" at index 7 becomes 8, "Polish"; "Polish" at 8 becomes 9, which wraps to 0,
        /// "English". A language not in the list gives IndexOf -1, which becomes 0, so it also
        /// switches to "English".
        /// </summary>
        public string SetAndReturnNextLanguage()
        {
            var languageIndex = _languageKeyList.IndexOf(CurrentPreset.CurrentLanguage);
            languageIndex++;
            if (languageIndex >= _languageKeyList.Count)
            {
                languageIndex = 0;
            }
            CurrentPreset.CurrentLanguage = _languageKeyList[languageIndex];
            Localization.language = CurrentPreset.CurrentLanguage;
            SaveSettings();
            return CurrentPreset.CurrentLanguage;
        }

        /// <summary>
        /// Maps Application.systemLanguage onto the names used in _languageKeyList. Any other
        /// system language yields "English".
        /// </summary>
        public static string GetSystemLanguage()
        {
            var result = "English";

            var systemLanguage = Application.systemLanguage;

            switch (systemLanguage)
            {
                case SystemLanguage.Russian:
                    result = "Russian";
                    break;

                case SystemLanguage.English:
                    result = "English";
                    break;

                case SystemLanguage.Italian:
                    result = "Italian";
                    break;

                case SystemLanguage.German:
                    result = "German";
                    break;

                case SystemLanguage.French:
                    result = "French";
                    break;

                case SystemLanguage.Spanish:
                    result = "Spanish";
                    break;

                case SystemLanguage.Portuguese:
                    result = "Portuguese";
                    break;

                case SystemLanguage.Polish:
                    result = "Polish";
                    break;

                case SystemLanguage.Turkish:
                    result = "Turkish";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Applies graphics with the level's player so that sensitivity and rendering mode reach
        /// it. Then sets effects and music volume to 0 when muted and 1 otherwise.
        /// </summary>
        public void ApplySettingsInGameLevel()
        {
            var player = LevelManager.Instance.GameplayManager.Player;
            ApplyGraphicsSettings(player);
            GameManager.Instance.SoundManager.SetCommonFxVolume(CurrentPreset.MuteSounds ? 0 : 1);
            GameManager.Instance.SoundManager.SetCommonMusicVolume(CurrentPreset.MuteMusic ? 0 : 1);
        }

        /// <summary>
        /// Copies the shadow and texture values into QualitySettings and targets 30 fps when
        /// limited, 60 otherwise. The screen is set to either native size or half of it, e.g. a
        /// native 1920x1080 becomes 960x540. The chosen height goes to DisplayManager for UI
        /// scaling.
        /// </summary>
        private void ApplyGraphicsSettings(PlayerViewController player = null)
        {
            var graphicsSettings = CurrentPreset.GraphicsSettings;
            QualitySettings.shadows = graphicsSettings.Shadows;
            QualitySettings.shadowProjection = graphicsSettings.ShadowProjection;
            QualitySettings.shadowDistance = graphicsSettings.ShadowDistance;
            QualitySettings.shadowResolution = graphicsSettings.ShadowResolution;
            QualitySettings.shadowNearPlaneOffset = graphicsSettings.ShadowNearPlaneOffset;
            QualitySettings.shadowCascades = graphicsSettings.ShadowCascades;
            QualitySettings.masterTextureLimit = graphicsSettings.MasterTextureLimit;
            Application.targetFrameRate = graphicsSettings.UseFpsLimit ? 30 : 60;
            if (_nativeResolution == null)
            {
                _nativeResolution = Screen.currentResolution;
            }

            int resolutionHeight;
            if (!graphicsSettings.UseFullScreenRes)
            {
                // Integer halving rounds odd sizes down, e.g. 1081 becomes 540.
                Screen.SetResolution(_nativeResolution.Value.width / 2, _nativeResolution.Value.height / 2, true);
                resolutionHeight = _nativeResolution.Value.height / 2;
            }
            else
            {
                Screen.SetResolution(_nativeResolution.Value.width, _nativeResolution.Value.height, true);
                resolutionHeight = _nativeResolution.Value.height;
            }
            DisplayManager.Instance.UpdateUiPixelSizeAdjustement(resolutionHeight);
            // Grass is enabled only when GrassAmount is exactly 1. Scenes without a
            // GrassController are skipped.
            var grassController = Object.FindObjectOfType<GrassController>();
            if (grassController != null)
            {
                grassController.EnableGrass(graphicsSettings.GrassAmount == 1);
            }

            // Player-specific settings apply only when a player is passed in.
            if (player != null)
            {
                player.PlayerCameraFxController.SetRenderingMode(graphicsSettings.UseDefferedRendering);
                player.PlayerMovementController.SensivityMult = CurrentPreset.ControlSensivity;
            }
        }
    }
}
