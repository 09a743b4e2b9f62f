/*
 * Wraps the Animator on the hands object for item controllers. It sets and resets triggers, drives
 * a damped Speed parameter, looks up clip lengths and sometimes fires an alternate idle.
 * OnAnimationEvent forwards its argument to whichever BaseItemController is assigned. Initialize
 * must run before the trigger, clip and idle methods, which use the Animator without a null check.
 */
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers
{
    public class HandsController : MonoBehaviour
    {
        public string ItemControllerType;
        public BaseItemController ItemController { get; set; }
        public GameObject WeaponPlacer;

        protected Animator HandsAnimator;

        public void Initialize()
        {
            HandsAnimator = GetComponent<Animator>();
        }

        public void SetAnimationTrigger(string triggerName)
        {
            HandsAnimator.SetTrigger(triggerName);
        }

        public void ResetAnimationTrigger(string triggerName)
        {
            HandsAnimator.ResetTrigger(triggerName);
        }

        public void UpdateSpeedValueToAnimator(float speed, float deltaTime)
        {
            if (HandsAnimator != null)
            {
                // A damp time of 0.1 seconds eases Speed toward the target over several frames
                // instead of jumping; ResetSpeedValueInAnimator sets it to 0 at once.
                HandsAnimator.SetFloat("Speed", speed, 0.1f, deltaTime);
            }
        }

        public void ResetSpeedValueInAnimator()
        {
            if (HandsAnimator != null)
            {
                HandsAnimator.SetFloat("Speed", 0);
            }
        }

        public float GetAnimationLength(string clipName)
        {
            AnimationClip[] clips = HandsAnimator.runtimeAnimatorController.animationClips;
            // Returns the length of the first clip whose name matches exactly, or 0 when no clip
            // matches.
            foreach (AnimationClip clip in clips)
            {
                if (clip.name == clipName)
                    return clip.length;
            }

            return 0;
        }

        public void RandIdle()
        {
            // About half of the calls fire Idle2; the rest change nothing.
            if (UnityEngine.Random.Range(0f, 100f) > 50f)
            {
                HandsAnimator.SetTrigger("Idle2");
            }
        }

        public void OnAnimationEvent(string arg)
        {
            if (ItemController != null)
            {
                ItemController.OnAnimationEvent(arg);
            }
        }
    }
}
