/*
 * Draggable handle that moves inside a bounds widget along its unlocked axes and reports a value
 * from -1 to 1. NGUI drag messages move the transform, clamped to half the bounds size, and each
 * manual update recomputes the value while a drag is in progress. When a drag ends with a positive
 * spring force, later updates lerp the handle back to the origin until it rests at zero with a
 * value of zero.
 */
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts
{
    public class AxisSliderSpriteControl : UiBaseWidgetView
    {
        [SerializeField] private UIWidget _boundsWidget;
        [SerializeField] private float _springToOriginalPosForce;
        [SerializeField] private bool _lockHorizontalMovement;
        [SerializeField] private bool _lockVerticalMovement;

        /// <summary>
        /// Position divided by half the bounds on the last unlocked axis checked; when both axes
        /// are free, the vertical one wins.
        /// </summary>
        private float _currentValue;
        
        private Transform _cachedTransform;
        private float _boundsX;
        private float _boundsY;
        
        /// <summary>
        /// Pixel size adjustment of the first UIRoot, used to turn drag deltas into local units.
        /// </summary>
        private float _pixelSizeAdjust;

        private bool _inDragState;
        
        private bool _inReturnOriginalState;
        private Vector3 _lastPositionOnDrag;
        private float _backSpeed;
        private float _backDistance;
        private float _currentReturnAmount;
        
        protected override void OnInitialize()
        {
            _currentValue = 0f;

            _cachedTransform = transform;
            // Requires at least one UIRoot in the scene.
            _pixelSizeAdjust = UIRoot.list[0].pixelSizeAdjustment;
            
            // Half sizes are used because the handle rests at zero; a 200 by 100 widget gives
            // limits of ±100 and ±50.
            _boundsX = _boundsWidget.localSize.x * 0.5f;
            _boundsY = _boundsWidget.localSize.y * 0.5f;

            if (!_lockHorizontalMovement)
            {
                // Back speed is the spring force per unit of half-size; if both axes are free, the
                // vertical assignment below overrides this one.
                _backSpeed = _springToOriginalPosForce / _boundsX;
            }

            if (!_lockVerticalMovement)
            {
                _backSpeed = _springToOriginalPosForce / _boundsY;
            }
            
            if (_springToOriginalPosForce < 0)
            {
                _springToOriginalPosForce = 0;
            }
        }

        public float GetCurrentValue()
        {
            return _currentValue;
        }

        public Vector2 GetCurrentValueOnAxis()
        {
            if (_lockVerticalMovement)
            {
                return new Vector2(_currentValue, 0);
            }

            if (_lockHorizontalMovement)
            {
                return new Vector2(0, _currentValue);
            }
            
            return Vector2.zero;
        }

        #region Event Callbacks
        
        private void OnDragStart()
        {
            _inReturnOriginalState = false;
            _inDragState = true;
        }

        private void OnDrag(Vector2 delta)
        {
            // Ignores drags that arrive before initialization has set the bounds.
            if(!Initialized)
                return;
            
            RepositionOnDrag(delta);
        }
        private void OnDragEnd()
        {
            _inDragState = false;

            if (_springToOriginalPosForce > 0)
            {
                _lastPositionOnDrag = _cachedTransform.localPosition;
                _currentReturnAmount = 0;
                CalculateBackDistance();
                _inReturnOriginalState = true;
            }
        }
        
        #endregion
        
        protected override void OnManualUpdate(float timeDelta)
        {
            if (_inReturnOriginalState)
            {
                ReturnToOriginalState(timeDelta);
            }
            else if (_inDragState)
            {
                CalculateCurrentValue();
            }
        }

        private void ReturnToOriginalState(float timeDelta)
        {
            // Once progress passes 1, the handle snaps exactly to the origin and the return ends.
            if (_currentReturnAmount > 1)
            {
                _cachedTransform.localPosition = Vector3.zero;
                _inReturnOriginalState = false;
                _currentValue = 0;
                return;
            }
            
            _cachedTransform.localPosition = Vector3.Lerp(_lastPositionOnDrag, Vector3.zero, _currentReturnAmount);
            // Progress grows by backSpeed/backDistance per second. For example, a force of 200 and
            // a half-width of 100 give a speed of 2; a release at 50 gives a distance of 0.5, so
            // progress rises by 4 per second and the return takes about 0.25 s.
            _currentReturnAmount += Time.deltaTime * _backSpeed * (1/_backDistance);

            CalculateCurrentValue();
        }

        private void CalculateCurrentValue()
        {
            if (!_lockHorizontalMovement)
            {
                _currentValue = _cachedTransform.localPosition.x / _boundsX;
            }

            if (!_lockVerticalMovement)
            {
                _currentValue = _cachedTransform.localPosition.y / _boundsY;
            }
        }

        private void CalculateBackDistance()
        {
            if (!_lockHorizontalMovement)
            {
                // Release distance in half-bound units, so the return speed scales with how far
                // out the handle was let go.
                _backDistance = Mathf.Abs(_lastPositionOnDrag.magnitude / _boundsX);
            }

            if (!_lockVerticalMovement)
            {
                _backDistance = Mathf.Abs(_lastPositionOnDrag.magnitude / _boundsY);
            }
        }

        private void RepositionOnDrag(Vector2 delta)
        {
            var pos = _cachedTransform.localPosition;
            
            if (!_lockHorizontalMovement)
            {
                // The delta is scaled by the pixel size adjustment and then clamped, so the handle
                // stays within the bounds.
                pos.x += delta.x * _pixelSizeAdjust;
                pos.x = Mathf.Clamp(pos.x, -_boundsX, _boundsX);
            }
            
            if (!_lockVerticalMovement)
            {
                pos.y += delta.y * _pixelSizeAdjust;
                pos.y = Mathf.Clamp(pos.y, -_boundsY, _boundsY);
            }
            
            _cachedTransform.localPosition = pos;
        }
    }
}
