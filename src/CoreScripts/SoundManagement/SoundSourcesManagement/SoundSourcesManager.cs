/*
 * Scene-side holder for the audio mixer and the five source pools that SoundManager draws from.
 * Each pool's size caps how many sounds of that category can play at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace CoreScripts.SoundManagement.SoundSourcesManagement
{
  public class SoundSourcesManager : MonoBehaviour
  {
    public AudioMixer Mixer;

    public List<SoundSourceController> AtmosphereSources;
    public List<SoundSourceController> GameFxSources;
    public List<SoundSourceController> MusicSources;
    public List<SoundSourceController> AtmosphereFxSources;
    public List<SoundSourceController> UiSoundSources;
  }
}
