/*
 * Shows one house as a list entry, with its icon, name, description, and a status or price line.
 * When the entry is clicked, it opens the house interaction dialog with a layout chosen from the
 * player's relation to the house: inside it, owning it with or without the right to sell, or not
 * owning it. The string that the dialog returns is turned into a call on the house controller: go,
 * sell or buy. A go request while a work quest is active first opens the leaving-work dialog, and
 * the trip happens only if the player confirms there, after the current quest is ended.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DisplayManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GlobalWorldManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.RealtyManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi
{
    public class UiRealtyItemView : UiBaseWidgetView
    {
        [SerializeField]
        private UISprite _houseIconSprite;
        [SerializeField]
        private UILabel _houseNameLabel;
        [SerializeField]
        private UILabel _houseDescriptionLabel;
        [SerializeField]
        private UILabel _housePriceLabel;

        /// <summary>
        /// Set by SetHouseModel; every other method here reads it and expects it to be set.
        /// </summary>
        public RealtyHouseController RealtyHouseController;

        /// <summary>
        /// Holds the dialog currently open, so the close handler can unsubscribe from that same
        /// instance.
        /// </summary>
        private UiHouseInteractionDialogView _houseInteractionDialog;

        public void SetHouseModel(RealtyHouseController realtyHouseController)
        {
            RealtyHouseController = realtyHouseController;


            GameHelper.SetSprite(_houseIconSprite, realtyHouseController.GetTemplate().IconName);
            GameHelper.SetSpriteSizeByHeight(_houseIconSprite, 278, 444);

            _houseNameLabel.text = Localization.Get(realtyHouseController.GetTemplate().LocalizedName);
            _houseDescriptionLabel.text = Localization.Get(realtyHouseController.GetTemplate().LocalizedDescription);

            UpdatePriceView();

            // The click handler is attached to this item's own GameObject, so a click anywhere on
            // the entry opens the dialog.
            UIEventListener.Get(gameObject).onClick += new UIEventListener.VoidDelegate(OnItemClicked);
        }

        private void UpdatePriceView()
        {
            // Checked in priority order: being inside beats ownership, and ownership beats showing
            // a buy price, so an owner who is inside sees "you_are_in_this_house".
            if (RealtyHouseController.IsPlayerInside())
            {
                _housePriceLabel.text = Localization.Get("you_are_in_this_house");
            }
            else if (RealtyHouseController.IsPlayerOwner())
            {
                _housePriceLabel.text = Localization.Get("your_property");
            }
            else
            {
                string priceLabel = Localization.Get("buy_this_house_for") + " " + RealtyHouseController.GetTemplate().StartPrice + "$";
                _housePriceLabel.text = priceLabel;
            }
        }

        private void OnItemClicked(GameObject go)
        {
            // The four branches below cover every combination of inside, owner and can-sell, so
            // this starting value is always replaced.
            var dialogType = HouseInteractionDialogType.OnlyGo;

             if (RealtyHouseController.IsPlayerInside())
            {
                dialogType = HouseInteractionDialogType.Empty;
            }
            else if (!RealtyHouseController.IsPlayerOwner()) //not house owner
            {
                // A player who is inside is caught by the branch above first, so this branch
                // applies only to a player who is outside and not the owner.
                dialogType = HouseInteractionDialogType.OnlyBuy;
            }
            else if (RealtyHouseController.IsPlayerOwner() && !RealtyHouseController.IsPlayerCanSellIt()) //its player's house and it's basic house
            {
                dialogType = HouseInteractionDialogType.OnlyGo;
            }
            else if (RealtyHouseController.IsPlayerOwner()) //its player;s house
            {
                // Reached only for an owner who is outside and allowed to sell.
                dialogType = HouseInteractionDialogType.GoOrSell;
            }
             
            // The dialog reads only "dialog_type" and "house_controller"; the remaining entries go
            // to DisplayManager together with them.
            var showParams = new Dictionary<string, object>()
            {
                {"text", "ui-confirm_delete_progress"},
                {"title", "ui-warning"},
                {"depth", 5002},
                {"dialog_type", dialogType},
                {"house_controller", RealtyHouseController}
            };

             // The as-cast produces null if the shown view is not a UiHouseInteractionDialogView,
             // and the subscription on the next line would then throw.
             _houseInteractionDialog = DisplayManager.Instance.ShowDialogView("HouseInteractionDialogView", showParams) as UiHouseInteractionDialogView;
             _houseInteractionDialog.OnWindowClosedAction += OnHouseInteractionDialogClosed;
        }

        private void OnHouseInteractionDialogClosed(string closeOption)
        {
            // Unsubscribes right away, so a dialog instance triggers this handler only once.
            _houseInteractionDialog.OnWindowClosedAction -= OnHouseInteractionDialogClosed;

            if (closeOption == "go_to_house")
            {
                PlayerQuestManager questManager = GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.PlayerQuestManager;
                WorkQuest currentQuest = questManager.CurrentQuest;
                if (currentQuest != null)
                {
                    var showParams = new Dictionary<string, object>()
                    {
                        {"depth", 5005}
                    };

                    // Uses depth 5005, which is higher than the 5002 given to the house dialog;
                    // that dialog is still open because it calls Close only after this callback
                    // returns.
                    var dialog = DisplayManager.Instance.ShowDialogView("LeavingWorkDialogView", showParams) as UiLeavingWorkDialogView;
                    dialog.OnWindowClosedAction += OnLeavingWorkDialogClosed;
                }
                else
                {
                    // Without an active quest, the player goes to the house at once.
                    RealtyHouseController.GoToHouse();
                }
            }
            else if (closeOption == "sell_house")
            {
                RealtyHouseController.SellHouse();
            }
            else if (closeOption == "buy_house")
            {
                RealtyHouseController.BuyHouse();
            }
            else if (closeOption == "close")
            {
            }

            // Runs after every option, so the status line shows the result of a buy or a sale
            // straight away.
            UpdatePriceView();
        }

        private void OnLeavingWorkDialogClosed(string closeOption)
        {
            if (closeOption == "leave_work")
            {
                // The quest is ended before GoToHouse, so the player leaves work with no quest
                // still running; on "close", nothing happens and the player stays.
                GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.PlayerQuestManager.EndCurrentQuest();
                RealtyHouseController.GoToHouse();
            }
        }
    }
}
