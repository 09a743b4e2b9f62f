/*
 * Shows the in-game date in a label as month name followed by month day. Each update it polls the
 * time singleton and rewrites the label only when either value has changed.
 */
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.DateTimeManagement.GameTimeUi
{
    public class UiGameDateWidgetView : UiBaseWidgetView
    {
        public UILabel DateLabel;

        private GameTimeController _gameTime;
        private string _month;
        private int _day;

        protected override void OnInitialize()
        {
            // The singleton is captured once here. If the time controller does not exist yet at
            // this point, the field stays null and Refresh never writes the label.
            _gameTime = GameTimeController.Instance;
            // -1 and an empty name never match a resolved date, so the first Refresh after a month
            // is known always writes the label.
            _day = -1;
            _month = string.Empty;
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
            // Skips while no month has been resolved yet, for example before UpdateDayData has
            // run.
            if (_gameTime != null && !string.IsNullOrEmpty(_gameTime.MonthName))
            {
                if ((_gameTime.MonthDay != _day) || (_gameTime.MonthName != _month))
                {
                    _day = _gameTime.MonthDay;
                    _month = _gameTime.MonthName;
                    // Name and day are joined by a space: day 5 of a month named X shows "X 5".
                    DateLabel.text = _month + " " + _day;
                }
            }
        }
    }
}
