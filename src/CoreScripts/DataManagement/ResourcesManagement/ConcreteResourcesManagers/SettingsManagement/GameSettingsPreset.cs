/*
 * Holds the player's game settings as plain public fields and converts them to and from a
 * JSONObject. The constructor reads each key with a fallback default and builds the nested
 * graphics preset from the "graphics_settings" sub-object. GetSerializedJson writes the same keys
 * back, so its output can be passed straight into the constructor again. If a key name differs
 * between the two methods, that value quietly returns to its default on the next load.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using UnityEngine;

namespace CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers.SettingsManagement
{
    public class GameSettingsPreset
    {
        /// <summary>
        /// Fallback used when "control_sensivity" is missing from the JSON.
        /// </summary>
        private static float _defaultControlSensivity = 0.5F;

        public float ControlSensivity;
        public bool MuteMusic;
        public bool MuteSounds;
        public bool DisableVibrate;
        public bool UseGroundplacedRigidbody;
        public bool AutoAimEnabled;
        public GraphicSettingsPreset GraphicsSettings;
        public string CurrentLanguage;

        /// <summary>
        /// A non-empty language argument overrides the JSON. Otherwise the stored "CurrentLanguage"
        /// is used, falling back to "English".
        /// </summary>
        public GameSettingsPreset(JSONObject presetJson, string language = "")
        {
            ControlSensivity = presetJson.GetFloatField("control_sensivity", _defaultControlSensivity);
            // The nested preset reads its own keys, with its own defaults, from this sub-object.
            GraphicsSettings = new GraphicSettingsPreset(presetJson["graphics_settings"]);
            CurrentLanguage = !string.IsNullOrEmpty(language) ? language : presetJson.GetStringField("CurrentLanguage", "English");
            MuteMusic = presetJson.GetBoolField("mute_music", false);
            MuteSounds = presetJson.GetBoolField("mute_sounds", false);
            DisableVibrate = presetJson.GetBoolField("disable_vibrate", false);
            UseGroundplacedRigidbody = presetJson.GetBoolField("use_rigidbody_groundplaced", false);
            AutoAimEnabled = presetJson.GetBoolField("auto_aim_mode", false);
        }

        /// <summary>
        /// Uses exactly the key names the constructor reads, so the result round-trips through new
        /// GameSettingsPreset.
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("control_sensivity", ControlSensivity);
            json.AddField("graphics_settings", GraphicsSettings.GetSerializedJson());
            json.AddField("CurrentLanguage", CurrentLanguage);
            json.AddField("mute_music", MuteMusic);
            json.AddField("mute_sounds", MuteSounds);
            json.AddField("disable_vibrate", DisableVibrate);
            json.AddField("use_rigidbody_groundplaced", UseGroundplacedRigidbody);
            json.AddField("auto_aim_mode", AutoAimEnabled);
            return json;
        }
    }
}
