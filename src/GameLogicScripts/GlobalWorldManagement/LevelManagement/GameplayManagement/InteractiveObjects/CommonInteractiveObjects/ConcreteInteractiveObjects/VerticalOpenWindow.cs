/*
 * Raises OpeningPart by VerticalShift on local Y on one Use and lowers it back on the next, over
 * 0.75 seconds.
 */
using DG.Tweening;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.CommonInteractiveObjects.ConcreteInteractiveObjects
{
    public class VerticalOpenWindow : MonoBehaviour, ICommonInteractiveObject
    {
        public float VerticalShift = 1f;
        public Transform OpeningPart;
        private Vector3 _startPosition;
        private bool _isOpened;

        private void Awake()
        {
            // OpeningPart must be assigned in the scene before Awake, since its start height is
            // read here.
            _startPosition = OpeningPart.localPosition;
        }

        public void Use()
        {
            OpeningPart.DOLocalMoveY(!_isOpened ? _startPosition.y + VerticalShift : _startPosition.y, 0.75f);
            _isOpened = !_isOpened;
        }
    }
}
