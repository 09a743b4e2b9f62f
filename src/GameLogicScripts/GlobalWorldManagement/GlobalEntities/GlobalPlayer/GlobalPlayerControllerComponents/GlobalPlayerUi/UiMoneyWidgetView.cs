/*
 * Displays the hard-currency total in a widget, setting it from the currency at initialization and
 * then from each money_changed event. Clicks on the widget's own object reach a handler that does
 * nothing.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.GlobalPlayerUi
{
    public class UiMoneyWidgetView : UiBaseWidgetView, ISubscriber
    {
        [SerializeField]
        private UILabel _moneyAmountLabel;

        protected override void OnInitialize()
        {
            EventBus.Instance.Subscribe(Topic.MoneyEvents, this);

            _moneyAmountLabel.text = HardCurrency.Instance.GetTotalMoneyAmount().ToString();

            // The listener is attached to this widget's own object, so clicking anywhere on it
            // raises OnMoneyClicked.
            UIEventListener.Get(this.gameObject).onClick += OnMoneyClicked;
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if ((baseMessage.MessageType == Topic.MoneyEvents) && (baseMessage.MessageName == "money_changed"))
            {
                // The event data must be a boxed int.
                _moneyAmountLabel.text = ((int)baseMessage.CustomData).ToString();
            }
        }

        private void OnMoneyClicked(GameObject go)
        {
        }

        void OnDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.MoneyEvents, this);
        }
    }
}
