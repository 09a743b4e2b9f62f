/*
 * Slides a notification label down into view with a bouncing tween, keeps it there for a timeout
 * and slides it back up. _showProcess is true only while the label rests in its shown position,
 * and _hideProcess only while it slides back. ShowNotification, the tween callbacks and
 * OnManualUpdate all read and set these two flags. The countdown advances only through
 * OnManualUpdate, so the owner must call ManualUpdate every frame.
 */
using UnityEngine;

using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.AndroidUtilities;
using DG.Tweening;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public class NotificationWidgetView : UiBaseWidgetView
    {
        [SerializeField]
        private UILabel _label;

        [SerializeField]
        private UIWidget _widget;

        private float _timer;

        private bool _showProcess;
        private bool _hideProcess;

        private Tweener _showingTween;
        private Tweener _hidingTween;

        private Vector3 _defaultPos;
        private Vector3 _showingPos;

        protected override void OnInitialize()
        {
            _defaultPos = _widget.cachedTransform.localPosition;
            // The shown position is 158 units below the rest position cached at initialize.
            _showingPos = _widget.cachedTransform.localPosition + Vector3.down * 158f;
        }

        public void ShowNotification(string text, float timeout = 3f)
        {
            if (_showProcess)
                ResetNotification();

            OnShowNotification(text, timeout);
        }

        private void ResetNotification()
        {
            // Kill(false) stops the tweens without completing them, so their OnComplete callbacks
            // do not fire and cannot change the flags afterwards.
            _showingTween.Kill(false);
            _hidingTween.Kill(false);

            _showProcess = false;
            _hideProcess = false;
            _widget.cachedTransform.localPosition = _defaultPos;
        }

        private void OnShowNotification(string text, float timeout)
        {
            _timer = timeout;
            _label.text = text.ToUpper();
            _hideProcess = false;

            _showingTween = _widget.cachedTransform.DOLocalMove(_showingPos, 0.7f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                // The timeout starts counting only from here, after the 0.7 s slide-in. A timeout
                // of 3 keeps the text on screen about 3.7 s before the 0.2 s slide-out.
                _showProcess = true;
                VibratorWrapper.Vibrate(0.07f);
            });
        }

        protected override void OnManualUpdate(float timeDelta)
        {
            if (_showProcess)
            {
                _timer -= Time.deltaTime;

                if (_timer <= 0f && !_hideProcess)
                    Hide();
            }
        }

        private void Hide()
        {
            // Clearing _showProcess stops the countdown in OnManualUpdate, so Hide runs once for
            // each shown notification.
            _hideProcess = true;
            _showProcess = false;

            _hidingTween = _widget.cachedTransform.DOLocalMove(_defaultPos, 0.2f).OnComplete(() =>
            {
                _showProcess = false;
                _hideProcess = false;
            });
        }
    }
}
