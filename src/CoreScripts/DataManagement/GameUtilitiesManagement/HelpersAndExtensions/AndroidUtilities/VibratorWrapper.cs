using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.AndroidUtilities
{
    /// <summary>
    /// Short haptic feedback that honours the player's "disable vibrate" setting.
    /// </summary>
    public static class VibratorWrapper
    {
        /// <summary>
        /// Does nothing for a zero or negative duration, or while the current settings preset has
        /// DisableVibrate set. Before the game's settings exist, the vibration goes through.
        /// Handheld.Vibrate takes no length, so the device decides how long it lasts.
        /// </summary>
        public static void Vibrate(float duration)
        {
            if (duration <= 0f || IsDisabledInSettings())
            {
                return;
            }

            Handheld.Vibrate();
        }

        private static bool IsDisabledInSettings()
        {
            var gameManager = GameManager.Instance;
            if (gameManager == null || gameManager.DataManager == null ||
                gameManager.DataManager.ResourcesManager == null ||
                gameManager.DataManager.ResourcesManager.SettingsManager == null)
            {
                return false;
            }

            var preset = gameManager.DataManager.ResourcesManager.SettingsManager.CurrentPreset;
            return preset != null && preset.DisableVibrate;
        }
    }
}
