/*
 * Switches the looping ambient sound when the player's sound zone changes. It fades out the old
 * zone's sound and fades in the new one through SoundManager, and does nothing when the zone is
 * unchanged. The constructor publishes the newest instance through a static field.
 */
using CoreScripts.SoundManagement;

namespace GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.SoundAmbienceManagement
{
    public class SoundAmbienceManager
    {
        /// <summary>
        /// Each constructor call assigns this, so it points at the most recently created instance.
        /// </summary>
        public static SoundAmbienceManager Instance;

        private PlayerSoundZone _zone;
        /// <summary>
        /// ChangeAmbientSoundStateForced sets this, and ResetForcedState clears it back to None.
        /// </summary>
        private PlayerSoundZone _forcedSoundZone;
        
        public SoundAmbienceManager()
        {
            _zone = PlayerSoundZone.None;
            _forcedSoundZone = PlayerSoundZone.None;
            Instance = this;
        }

        public void ChangeAmbientSoundStateForced(PlayerSoundZone zone)
        {
            _forcedSoundZone = zone;
            ChangeAmbientSoundState(_forcedSoundZone);
        }
    
        public void ChangeAmbientSoundState(PlayerSoundZone zone)
        {
            // For the same zone there is no stop and restart, so a playing loop is not faded out
            // and back in.
            if (zone == _zone) 
                return;
            
            // The old zone's sound stops before the new one starts. Both use a one-second fade,
            // since no caller here passes instant.
            StopZoneSounds(_zone);
            PlayZoneSounds(zone);
            _zone = zone;
        }
        
        public void ResetForcedState()
        {
            _forcedSoundZone = PlayerSoundZone.None;
        }
    
        private void PlayZoneSounds(PlayerSoundZone zone, bool instant = false)
        {
            float fadeTime = 1;
            if (instant) fadeTime = 0;

            string zoneSound = GetZoneSoundName(zone);
            SoundManager.Instance.PlayAtmoshere(zoneSound, fadeTime,1,true);
        }
        
        private void StopZoneSounds(PlayerSoundZone zone, bool instant = false)
        {
            float fadeTime = 1;
            if (instant) fadeTime = 0;

            string zoneSound = GetZoneSoundName(zone);
            SoundManager.Instance.StopAtmosphere(zoneSound, fadeTime);
        }

        private string GetZoneSoundName(PlayerSoundZone zone)
        {
            return string.Empty;
        }
    }
}
