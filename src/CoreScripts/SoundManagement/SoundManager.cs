/*
 * Plays named audio clips through pooled sources, one pool per category: atmosphere, game effects,
 * music, atmosphere effects and UI. Initialize must run first, since it caches clips, locates the
 * pools and the listener, and enables playback. Each Play and Stop call picks its category's pool
 * and goes through the shared PlaySound, StopSound or SetSoundVolume helper. These helpers match
 * sources by the sound name each source records.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.SoundManagement.SoundSourcesManagement;
using UnityEngine;

namespace CoreScripts.SoundManagement
{
  public class SoundManager : MonoBehaviour
  {
    public SoundSourcesManager SoundSources;
    public static SoundManager Instance { get; private set; }

    private bool _isInitialized;

    private const float _minVolume = -100;

    /// <summary>
    /// Cache of loaded clips keyed by sound name. Initialize fills it up front, and IsCanPlay adds
    /// to it lazily.
    /// </summary>
    private Dictionary<string, AudioClip> _sounds = new Dictionary<string, AudioClip>();

    private SoundListenerController _mainSoundListener;

    public void Initialize()
    {
      foreach (KeyValuePair<string, string> keyValue in AssetResourcesManager.Sounds)
      {
        _sounds[keyValue.Key] = Resources.Load<AudioClip>(keyValue.Value);
      }

      SoundSources = FindObjectOfType<SoundSourcesManager>();
      Instance = this;

      _mainSoundListener = SoundSources.GetComponentInChildren<SoundListenerController>();
      _mainSoundListener.Initialize();

      // The flag is raised before the startup music call because IsCanPlay rejects every request
      // until it is set.
      _isInitialized = true;
      PlayMusic("music_1", 0f, 0.15f);
    }

    public void SetCommonMusicVolume(float volume)
    {
      // Maps a 0..1 value to mixer decibels: 1 gives 0 dB, 0.5 gives -40 dB and 0 gives -80 dB.
      SoundSources.Mixer.SetFloat("MusicVolume", (volume - 1) * 80);
    }

    public void SetCommonFxVolume(float volume)
    {
      SoundSources.Mixer.SetFloat("SoundVolume", (volume - 1) * 80);
    }

    // Atmosphere
    public void PlayAtmoshere(string soundName, float fadeIn = 0f, float volume = 1f, bool looped = true)
    {
      if (IsCanPlay(soundName))
        PlaySound(SoundSources.AtmosphereSources, soundName, fadeIn, volume, looped);
    }

    public void SetAtmosphereVolume(string soundName, float volume = 1f)
    {
      SetSoundVolume(SoundSources.AtmosphereSources, soundName, volume);
    }

    public void StopAtmosphere(string soundName, float fadeOut = 0f)
    {
      StopSound(SoundSources.AtmosphereSources, soundName, fadeOut);
    }

    // GameFX

    public void PlayGameFxForced(string soundName, float fadeIn = 0f, float volume = 1f, bool looped = false)
    {
      // Forced play skips reusing a source that already holds this name. Several copies of the
      // same effect can therefore overlap while free sources remain.
      if (IsCanPlay(soundName))
        PlaySound(SoundSources.GameFxSources, soundName, fadeIn, volume, looped, true);
    }

    public void PlayGameFx(string soundName, float fadeIn = 0f, float volume = 1f, bool looped = false)
    {
      if (IsCanPlay(soundName))
        PlaySound(SoundSources.GameFxSources, soundName, fadeIn, volume, looped);
    }

    public void StopGameFx(string soundName, float fadeOut = 0f)
    {
      StopSound(SoundSources.GameFxSources, soundName, fadeOut);
    }

    // Music
    public void PlayMusic(string soundName, float fadeIn = 0f, float volume = 1f, bool looped = true)
    {
      if (IsCanPlay(soundName))
        PlaySound(SoundSources.MusicSources, soundName, fadeIn, volume, looped);
    }

    public void StopMusic(string soundName, float fadeOut = 0f)
    {
      StopSound(SoundSources.MusicSources, soundName, fadeOut);
    }

    public void StopAllMusic(float fadeOut = 0f)
    {
      StopAllSounds(SoundSources.MusicSources, fadeOut);
    }

    // AtmosphereFx

    public void PlayAtmosphereFx(string soundName, float fadeIn = 0f, float volume = 1f, bool looped = false)
    {
      if (IsCanPlay(soundName))
        PlaySound(SoundSources.AtmosphereFxSources, soundName, fadeIn, volume, looped);
    }

    public void StopAtmosphereFx(string soundName, float fadeOut = 0f)
    {
      StopSound(SoundSources.AtmosphereFxSources, soundName, fadeOut);
    }

    //Ui

    public void PlayUiSound(string soundName, float fadeIn = 0f, float volume = 1f, bool looped = false)
    {
      if (IsCanPlay(soundName))
        PlaySound(SoundSources.UiSoundSources, soundName, fadeIn, volume, looped);
    }

    public void StopUiSound(string soundName, float fadeOut = 0f)
    {
      StopSound(SoundSources.UiSoundSources, soundName, fadeOut);
    }

    /// <summary>
    /// Plays on the caller's own AudioSource rather than a pooled one, always at full volume. The
    /// pools' busy tracking never sees these sounds.
    /// </summary>
    public void PlayWorldObjectSound(string soundName, AudioSource audioSource, bool looped = false)
    {
      if (IsCanPlay(soundName))
      {
        audioSource.clip = _sounds[soundName];
        audioSource.loop = looped;
        audioSource.volume = 1f;
        audioSource.Play();
      }
    }

    public void StopPlayWorldObjectSound(AudioSource audioSource)
    {
      audioSource.Stop();
    }

    /// <summary>
    /// Gate for every pooled and world play. It fails before Initialize or for a null or empty
    /// name. For a name not yet cached, it loads the clip from the path that AssetResourcesManager
    /// lists for that name.
    /// </summary>
    private bool IsCanPlay(string soundName)
    {
      if (!_isInitialized)
        return false;

      if (string.IsNullOrEmpty(soundName))
        return false;

      if (!_sounds.ContainsKey(soundName))
      {
        _sounds[soundName] = Resources.Load<AudioClip>(AssetResourcesManager.Sounds[soundName]);
      }

      return true;
    }

    /// <summary>
    /// Sets the volume at once on the first busy source playing this name and cancels any fade in
    /// progress. Other sources with the same name are left unchanged.
    /// </summary>
    private void SetSoundVolume(List<SoundSourceController> sourcesToPlay, string soundName, float volume = 1f)
    {
      foreach (SoundSourceController sourceController in sourcesToPlay)
      {
        if (sourceController.IsBusy && sourceController.SoundName == soundName)
        {
          sourceController.SetSoundVolume(volume);
          return;
        }
      }
    }

    private void PlaySound(List<SoundSourceController> sourcesToPlay, string soundName, float fadeIn = 0f,
      float volume = 1f, bool looped = true, bool forced = false)
    {
      // A source already labelled with this name is faded to the requested volume over fadeIn,
      // instead of starting a second copy.
      if (!forced)
      {
        foreach (SoundSourceController sourceController in sourcesToPlay)
        {
          if (sourceController.SoundName == soundName)
          {
            sourceController.FadeSound(fadeIn, volume);
            return;
          }
        }
      }

      // Otherwise the first idle source takes the clip. When every source in the pool is busy, the
      // request is dropped without notice.
      foreach (SoundSourceController sourceController in sourcesToPlay)
      {
        if (!sourceController.IsBusy)
        {
          sourceController.PlaySound(_sounds[soundName], soundName, volume, looped, fadeIn);
          return;
        }
      }
    }

    private void StopSound(List<SoundSourceController> sourcesToPlay, string soundName, float fadeOut = 0f)
    {
      foreach (SoundSourceController sourceController in sourcesToPlay)
      {
        // Only the first source with this name is faded to zero and stopped. Stopping ends
        // playback, which lets that source's Update mark it idle.
        if (sourceController.SoundName == soundName)
        {
          sourceController.FadeSound(fadeOut, 0, true);
          return;
        }
      }

      Debug.LogWarning("Sound " + soundName + " is not active! Cant stop it.");
    }

    private void StopAllSounds(List<SoundSourceController> sourcesToPlay, float fadeOut = 0f)
    {
      foreach (SoundSourceController sourceController in sourcesToPlay)
      {
        if (sourceController.IsBusy)
          sourceController.FadeSound(fadeOut, 0, true);
      }
    }

    /// <summary>
    /// Moves the listener under the given transform. ReturnSoundListener puts it back under the
    /// parent captured in Initialize.
    /// </summary>
    public void ReparentSoundListener(Transform newParentTransform)
    {
      _mainSoundListener.Reparent(newParentTransform);
    }

    public void ReturnSoundListener()
    {
      _mainSoundListener.ResetToDefaultParent();
    }
  }
}
