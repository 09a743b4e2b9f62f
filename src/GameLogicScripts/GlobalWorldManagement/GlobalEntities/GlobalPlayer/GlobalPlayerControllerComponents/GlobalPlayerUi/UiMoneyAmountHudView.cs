/*
 * Shows the player's hard-currency total on the HUD, keeps it current through money events on the
 * event bus, and opens the in-game shop panel when its button is clicked.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DisplayManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.GlobalPlayerUi
{
    public class UiMoneyAmountHudView : UiBaseWidgetView, ISubscriber
    {
        public GameObject OpenShopButton;
        public UILabel MoneyAmountLabel;

        protected override void OnInitialize()
        {
            EventBus.Instance.Subscribe(Topic.MoneyEvents, this);

            // Seeds the label from the currency before any event arrives.
            MoneyAmountLabel.text = HardCurrency.Instance.GetTotalMoneyAmount().ToString();

            UIEventListener.Get(OpenShopButton).onClick += OnOpenShopClicked;
        }

        public void ReceiveMessage(BaseEventBusMessage baseMessage)
        {
            if ((baseMessage.MessageType == Topic.MoneyEvents) && (baseMessage.MessageName == "money_changed"))
            {
                // CustomData must box an int exactly, because unboxing any other type throws.
                MoneyAmountLabel.text = ((int) baseMessage.CustomData).ToString();
            }
        }

        private void OnOpenShopClicked(GameObject go)
        {
            DisplayManager.Instance.ShowPanelView("IngameShopPanel");
        }

        void OnDestroy()
        {
            // Unsubscribing on destroy stops the bus from calling a destroyed view.
            EventBus.Instance.Unsubscribe(Topic.MoneyEvents, this);
        }
    }
}
