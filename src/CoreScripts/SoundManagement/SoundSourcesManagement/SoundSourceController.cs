/*
 * Wraps one pooled AudioSource and records which sound it holds, so SoundManager can find a source
 * by name or pick an idle one. PlaySound marks the source busy. Update frees it once the clip
 * stops playing, whether the clip ended on its own or a fade-out stopped it. Volume fades run as a
 * single tracked coroutine, and starting a new one cancels the old.
 */
using System.Collections;
using UnityEngine;

namespace CoreScripts.SoundManagement.SoundSourcesManagement
{
  public class SoundSourceController : MonoBehaviour
  {
    public bool IsBusy;
    public string SoundName;

    private AudioSource _audioSource;
    private Coroutine _fadeCoroutine;

    private void Awake()
    {
      _audioSource = GetComponent<AudioSource>();
      IsBusy = false;
    }

    public void PlaySound(AudioClip audioClip, string soundName, float volume = 1f, bool looped = false, float fadeIn = 0f)
    {
      IsBusy = true;
      SoundName = soundName;

      _audioSource.clip = audioClip;
      _audioSource.loop = looped;

      // With a fade-in, the source starts silent and the coroutine raises it from 0 to the target
      // volume.
      if (fadeIn > 0)
      {
        _audioSource.volume = 0;

        if (_audioSource == null || !_audioSource.isActiveAndEnabled || gameObject == null)
          return;

        _fadeCoroutine = StartCoroutine(FadeSound(fadeIn, 0, volume));
      }
      else
      {
        _audioSource.volume = volume;  
      }
      _audioSource.Play();
    }

    public void SetSoundVolume(float endVolume)
    {
      if (_fadeCoroutine != null)
        StopCoroutine(_fadeCoroutine);

      if (_audioSource == null || !_audioSource.isActiveAndEnabled || gameObject == null)
        return;

      _audioSource.volume = endVolume;
    }

    public void FadeSound(float fadeTime, float endVolume, bool stopSound = false)
    {
      if (_fadeCoroutine != null)
        StopCoroutine(_fadeCoroutine);

      if (_audioSource == null || !_audioSource.isActiveAndEnabled || gameObject == null)
        return;

      _fadeCoroutine = StartCoroutine(FadeSound(fadeTime, _audioSource.volume, endVolume, stopSound));
    }

    /// <summary>
    /// Each frame adds deltaTime, clamps the total to fadeTime and lerps after the frame ends. For
    /// example, fadeTime 1 with deltaTime 0.25 sets 25%, 50%, 75% and then 100% of the way. A stop
    /// request halts playback only after the final step.
    /// </summary>
    private IEnumerator FadeSound(float fadeTime, float startVolume, float endVolume, bool stopSound = false)
    {
      float currentTime = 0;

      while (currentTime < fadeTime)
      {
        currentTime += Time.deltaTime;

        if (currentTime > fadeTime)
          currentTime = fadeTime;

        yield return new WaitForEndOfFrame();

        _audioSource.volume = Mathf.Lerp(startVolume, endVolume, currentTime / fadeTime);
      }

      if (stopSound)
        _audioSource.Stop();
    }

    private void Update()
    {
      if (IsBusy)
      {
        if (!_audioSource.isPlaying)
        {
          SoundName = string.Empty;
          IsBusy = false;
        }
      }
    }

    private void OnDestroy()
    {
      StopAllCoroutines();
    }
  }
}
