using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts.LongTap
{
    /// <summary>
    /// Turns a held press into a long tap for every ICanUiLongTap component on this object. NGUI
    /// sends OnPress(true) when the press starts: the receivers get OnLongTapStart with the hold
    /// time, and holding for that long gives OnLongTap once. The end of the press (release, or
    /// the object being disabled) always gives OnLongTapCanceled, so receivers can undo what the
    /// start or the long tap showed. A drag that starts before the long tap also ends the press.
    /// </summary>
    public class UILongTap : MonoBehaviour
    {
        [SerializeField] private float _longTapDuration = 0.5f;

        private bool _isPressed;
        private bool _longTapDone;
        private float _pressedTime;

        private void OnPress(bool isPressed)
        {
            if (isPressed)
            {
                StartPress();
            }
            else
            {
                CancelPress();
            }
        }

        private void OnDragStart()
        {
            if (!_longTapDone)
            {
                CancelPress();
            }
        }

        private void OnDisable()
        {
            CancelPress();
        }

        private void Update()
        {
            if (!_isPressed || _longTapDone)
            {
                return;
            }

            // Unscaled time, so a paused game still recognises a long tap on its UI.
            _pressedTime += Time.unscaledDeltaTime;
            if (_pressedTime >= _longTapDuration)
            {
                _longTapDone = true;
                foreach (var receiver in GetComponents<ICanUiLongTap>())
                {
                    receiver.OnLongTap(gameObject);
                }
            }
        }

        private void StartPress()
        {
            _isPressed = true;
            _longTapDone = false;
            _pressedTime = 0f;
            foreach (var receiver in GetComponents<ICanUiLongTap>())
            {
                receiver.OnLongTapStart(_longTapDuration);
            }
        }

        /// <summary>
        /// Ends the current press, if there is one.
        /// </summary>
        private void CancelPress()
        {
            if (!_isPressed)
            {
                return;
            }

            _isPressed = false;
            foreach (var receiver in GetComponents<ICanUiLongTap>())
            {
                receiver.OnLongTapCanceled();
            }
        }
    }
}
