/*
 * Shows the in-game clock as hours and minutes in a label. Each update it polls the time singleton
 * and rewrites the label only when the hour or minute has changed.
 */
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.DateTimeManagement.GameTimeUi
{
    public class UiGameTimeWidgetView : UiBaseWidgetView
    {
        [SerializeField]
        private UILabel _timeLabel;

        private GameTimeController _gameTime;
        /// <summary>
        /// The cached values start at 0, so a clock at 0:00 leaves the label untouched until the
        /// first minute passes.
        /// </summary>
        private int _hours;
        private int _minutes;

        protected override void OnInitialize()
        {
            // Captured once, so a time controller created after this initialization is never seen.
            _gameTime = GameTimeController.Instance;
        }

        protected override void OnManualUpdate(float timeDelta)
        {
            if (Initialized)
            {
                Refresh();
            }
        }

        public void Refresh()
        {
            if (_gameTime != null)
            {
                if (_minutes != _gameTime.Minutes || _hours != _gameTime.Hours)
                {
                    // Minutes under 10 get a leading zero and hours are never padded: 9 hours 5
                    // minutes shows "9 : 05".
                    _timeLabel.text = $"{_gameTime.Hours} : {(_gameTime.Minutes < 10 ? "0" : string.Empty)}{_gameTime.Minutes}";
                    _minutes = _gameTime.Minutes;
                    _hours = _gameTime.Hours;
                }
            }
        }
    }
}
