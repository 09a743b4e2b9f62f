/*
 * Drives the life-stat HUD: the stats view initializes the life view, which initializes four
 * changing-stat views and gives each a name. Each changing-stat view listens on the player-stats
 * topic and keeps only messages whose name equals its own. It then shows the value rounded to a
 * whole number, and switches between a normal style and a pulsing low style when the stat's state
 * changes.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using DG.Tweening;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerStats;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.GlobalPlayerUi
{
    public class UiPlayerStatsView : UiBaseWidgetView
    {
        public UiPlayerLifeStatsView LifeStatsView;

        protected override void OnInitialize()
        {
            LifeStatsView.Initialize();
        }
    }

    public class UiPlayerLifeStatsView : UiBaseWidgetView
    {
        public UiChangingStatView HealthView;
        public UiChangingStatView HungerView;
        public UiChangingStatView ThirstView;
        public UiChangingStatView SleepView;

        protected override void OnInitialize()
        {
            HealthView.Initialize();
            // The name must equal the MessageName the stats events use; the sleep view listens for
            // Energy.
            HealthView.SetStatName("Health");

            HungerView.Initialize();
            HungerView.SetStatName("Hunger");

            ThirstView.Initialize();
            ThirstView.SetStatName("Thirst");

            SleepView.Initialize();
            SleepView.SetStatName("Energy");
        }
    }

    public class UiChangingStatView : UiBaseWidgetView, ISubscriber
    {
        [SerializeField]
        private UISprite _icon;
        [SerializeField]
        private UILabel _currentLevelLabel;

        private Color _lowColor;
        private Vector3 _punchVector;

        private PlayerStatChanging _stat;
        private PlayerStatState _currentViewState;

        private string _statName;
        /// <summary>
        /// Starts at 0, so a first message whose value rounds to 0 changes nothing on screen.
        /// </summary>
        private int _lastValue;

        protected override void OnInitialize()
        {
            _lowColor = new Color32(226, 50, 33, 255);
            _punchVector = new Vector3(1.1f, 1.2f);

            EventBus.Instance.Subscribe(Topic.PlayerStatsEvents, this);
        }

        public void SetStatName(string statName)
        {
            _statName = statName;
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType != Topic.PlayerStatsEvents) return;
            if (baseMessage.MessageName != _statName) return;
            // The stats event carries the changed stat as its data.
            _stat = baseMessage.CustomData as PlayerStatChanging;
            // CustomData must be a PlayerStatChanging, since a failed as cast leaves _stat null.
            // Values are compared after rounding: 49.6 after a shown 50 is skipped. State changes
            // are checked only when the rounded value moves.
            if (_lastValue == Mathf.RoundToInt(_stat.CurrentValue)) return;

            UpdateText();
            CheckStatState(_stat.CurrentState);
        }

        private void UpdateText()
        {
            _lastValue = Mathf.RoundToInt(_stat.CurrentValue);
            _currentLevelLabel.text = _lastValue.ToString("0");
        }

        private void CheckStatState(PlayerStatState modelStatState)
        {
            if (modelStatState == _currentViewState) return;

            _currentViewState = modelStatState;

            // Any state other than Normal uses the low style.
            if (_currentViewState != PlayerStatState.Normal)
            {
                SetLowStyle();
            }
            else
            {
                SetNormalStyle();
            }
        }

        private void SetNormalStyle()
        {
            _icon.color = Color.white;
            _currentLevelLabel.color = Color.white;
            // Killing the loop fires its OnKill, which puts the icon back at unit scale.
            _icon.transform.DOKill();
        }

        private void SetLowStyle()
        {
            _icon.color = _lowColor;
            _currentLevelLabel.color = _lowColor;
            // Punches the scale for one second with 7 vibrations and no elasticity, repeating
            // forever until SetNormalStyle kills it.
            _icon.transform.DOPunchScale(_punchVector, 1.0f, 7, 0f).SetLoops(-1).OnKill(() =>
            {
                _icon.transform.localScale = Vector3.one;
            });
        }

        private void OnDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.PlayerStatsEvents, this);
        }
    }
}
