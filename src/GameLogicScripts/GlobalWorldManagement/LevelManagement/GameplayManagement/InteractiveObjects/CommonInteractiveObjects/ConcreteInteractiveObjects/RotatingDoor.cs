/*
 * Swings this door about its local Y axis on each use. It opens to plus or minus 90 degrees, away
 * from the player, and closes to 180 or 0 depending on LeftToRight, with a sound for each change.
 */
using CoreScripts.SoundManagement;
using DG.Tweening;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.CommonInteractiveObjects.ConcreteInteractiveObjects
{
    public class RotatingDoor : MonoBehaviour, ICommonInteractiveObject
    {
        public bool LeftToRight;
        private Transform _cachedTransform;
        private bool _isOpened;
        private string _currentKeySoundName;

        private void Awake()
        {
            _cachedTransform = transform;
            // Unity's integer Random.Range excludes its maximum, so this is door_key_1 or
            // door_key_2.
            _currentKeySoundName = "door_key_" + Random.Range(1,3);
        }

        public void Use()
        {
            var rotation = _cachedTransform.localRotation.eulerAngles;
            rotation.y = _isOpened ? (LeftToRight ? 180 : 0) : GetOpenAngleForPlayer();
            _cachedTransform.DOLocalRotate(rotation, 0.5f);
            _isOpened = !_isOpened;
            SoundManager.Instance.PlayGameFxForced(_isOpened ? _currentKeySoundName : "install_furniture");
        }

        private float GetOpenAngleForPlayer()
        {
            // An angle above 90 means the player is on the forward side; a player straight ahead
            // gives 180, so 90, or -90 with LeftToRight.
            float angle = Vector3.Angle(_cachedTransform.position - LevelManager.Instance.GameplayManager.Player.CachedTransform.position, _cachedTransform.forward) > 90 ? 90 : -90;
            if(LeftToRight)
                angle *= -1;
            return angle;
        }
    }
}
