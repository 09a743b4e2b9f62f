/*
 * Attaches the audio listener to another transform and can later return it to the parent it had
 * when Initialize ran. Initialize must therefore run before ResetToDefaultParent.
 */
using UnityEngine;

namespace CoreScripts.SoundManagement.SoundSourcesManagement
{
  public class SoundListenerController : MonoBehaviour
  {
    public AudioListener SoundListener { get; private set; }

    private Transform _defaultParentTransform;
    
    public void Initialize()
    {
      _defaultParentTransform = transform.parent;
      SoundListener = GetComponent<AudioListener>();
    }

    public void Reparent(Transform newParentTransform)
    {
      transform.parent = newParentTransform;
      // Local position and rotation are zeroed so the listener sits exactly at the new parent's
      // origin.
      transform.localPosition = Vector3.zero;
      transform.localEulerAngles = Vector3.zero;
    }

    public void ResetToDefaultParent()
    {
      transform.parent = _defaultParentTransform;
      transform.localPosition = Vector3.zero;
      transform.localEulerAngles = Vector3.zero;
    }
  }
}
