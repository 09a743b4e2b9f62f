using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.AndroidUtilities
{
    /// <summary>
    /// Short haptic feedback that honours the player's "disable vibrate" setting.
    /// </summary>
    public static class VibratorWrapper
    {
        /// <summary>
        /// Does nothing while the player's settings have DisableVibrate set. Handheld.Vibrate takes
        /// no length, so the device decides how long it lasts.
        /// </summary>
        public static void Vibrate(float duration)
        {
            if (GameManager.Instance.DataManager.ResourcesManager.SettingsManager.CurrentPreset.DisableVibrate)
            {
                return;
            }

            Handheld.Vibrate();
        }
    }
}
