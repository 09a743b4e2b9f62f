/*
 * Slides this door along local X between its start position and start plus HorizontalShift,
 * toggling on each Use with a 0.75 second eased tween.
 */
using DG.Tweening;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.CommonInteractiveObjects.ConcreteInteractiveObjects
{
    public class SlidingDoor : MonoBehaviour, ICommonInteractiveObject
    {
        public float HorizontalShift;
        private Vector3 _startPosition;
        private Transform _cachedTransform;
        private bool _isOpened;

        private void Awake()
        {
            _cachedTransform = transform;
            // The closed position is wherever the scene placed the door, so HorizontalShift is
            // relative to it.
            _startPosition = _cachedTransform.localPosition;
        }

        public void Use()
        {
            _cachedTransform.DOLocalMoveX(!_isOpened ? _startPosition.x + HorizontalShift : _startPosition.x, 0.75f).SetEase(Ease.InOutQuad);
            _isOpened = !_isOpened;
        }
    }
}
