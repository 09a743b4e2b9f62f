/*
 * Animates a dissolve effect by tweening the float shader property _DissolvePower on this object's
 * material with DOTween. Fill drives the value up to 1 and UnFill drives it down to -0.5. Start
 * caches the material, so both methods work only after Start has run. Each tween starts from the
 * property's current value, waits the given delay, then runs for the given duration and calls
 * onComplete at the end if one was passed.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace GameLogicScripts.GameVisualManagement.Effects
{
    public class TeleportEffectController : MonoBehaviour
    {
        private MeshRenderer _renderer;
        private Material _dissolveMaterial;

        
        private void Start()
        {
            _renderer = GetComponent<MeshRenderer>();
            // Renderer.material returns this renderer's own material instance, so the tweens
            // change only this object and not others that share the asset.
            _dissolveMaterial = _renderer.material;
        }

        public void Fill(float duration, float delay = 0, Action onComplete = null)
        {
            if(onComplete==null)
                DOTween.To(() => _dissolveMaterial.GetFloat("_DissolvePower"),
                    value => { _dissolveMaterial.SetFloat("_DissolvePower", value); }, 1, duration).SetDelay(delay);
            else
                DOTween.To(() => _dissolveMaterial.GetFloat("_DissolvePower"),
                    value => { _dissolveMaterial.SetFloat("_DissolvePower", value); }, 1, duration)
                    .SetDelay(delay)
                    .OnComplete(() => onComplete());
        }

        public void UnFill(float duration, float delay = 0, Action onComplete = null)
        {
            if(onComplete==null)
                DOTween.To(() => _dissolveMaterial.GetFloat("_DissolvePower"),
                    value => { _dissolveMaterial.SetFloat("_DissolvePower", value); }, -0.5f, duration).SetDelay(delay);
            else
                DOTween.To(() => _dissolveMaterial.GetFloat("_DissolvePower"),
                    value => { _dissolveMaterial.SetFloat("_DissolvePower", value); }, -0.5f, duration)
                    .SetDelay(delay)
                    .OnComplete(() => onComplete());
        }
    }
}
