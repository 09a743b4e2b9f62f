/*
 * Shows the current temperature in a label as a whole number with a °C suffix. It polls the
 * ambience temperature controller each update and rewrites the label only when the value changes.
 */
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.TemperatureManagement.GameTemperatureUi
{
    public class UiGameTemperatureWidgetView : UiBaseWidgetView
    {
        [SerializeField]
        private UILabel _temperatureLabel;

        private GameTemperatureController _gameTemperatureController;

        private int _currentTemp;

        protected override void OnInitialize()
        {
            // GlobalWorldController.Instance and its ambience manager must already exist when this
            // widget initializes.
            _gameTemperatureController = GlobalWorldController.Instance.GlobalAmbienceManager.GameTemperatureController;
            // Shows the cached value, 0 at first, until the controller reports a different one.
            _temperatureLabel.text = string.Format("{0} °C", _currentTemp);
        }

        protected override void OnManualUpdate(float timeDelta)
        {
            if (Initialized)
            {
                Refresh();
            }
        }
        
        private void Refresh()
        {
            // The label text is rebuilt only when the value changes.
            if (_currentTemp == _gameTemperatureController.GetCurrentTemperature()) 
                return;
            _currentTemp = _gameTemperatureController.GetCurrentTemperature();
            _temperatureLabel.text = string.Format("{0} °C", _currentTemp);
        }
    }
}
