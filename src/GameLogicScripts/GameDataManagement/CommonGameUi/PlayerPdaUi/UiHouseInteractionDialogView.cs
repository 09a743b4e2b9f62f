/*
 * Shows a modal dialog for one house that offers going there, selling it, buying it, or nothing,
 * depending on the dialog type it is given. The caller passes the layout and the house controller
 * through the show parameters. OnInitialize picks the matching button widget, fills in the icon,
 * texts and both prices, and wires every button to StartAnimatedClose with a fixed choice string.
 * StartAnimatedClose plays the hide animation and starts a coroutine. After a fixed delay, that
 * coroutine passes the string to OnWindowClosedAction and then closes the dialog. The dialog does
 * not act on the house itself; the listener acts on the string it receives.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DisplayManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using CoreScripts.SoundManagement;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GlobalWorldManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.RealtyManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi
{
    //обработка клика на дом: идти в дом/купить дом/продать дом.
    public class UiHouseInteractionDialogView : UiBaseDialogView
    {
        [SerializeField]
        private UISprite _houseIconSprite;
        [SerializeField]
        private UILabel _houseNameLabel;
        [SerializeField]
        private UILabel _houseDescriptionLabel;

        /// <summary>
        /// At most one of these four widgets is active after SetDialogType runs; each one holds the
        /// button set for one HouseInteractionDialogType.
        /// </summary>
        [SerializeField]
        private UIWidget _emptyUiWidget;
        [SerializeField]
        private UIWidget _onlyGoUiWidget;
        [SerializeField]
        private UIWidget _goOrSellUiWidget;
        [SerializeField]
        private UIWidget _onlyBuyUiWidget;

        /// <summary>
        /// A click on this background closes the dialog with "close", the same result as choosing
        /// no action.
        /// </summary>
        [SerializeField]
        private GameObject _closingBackground;

        //for go to house dialog
        [SerializeField]
        private GameObject _goToHouseButton;

        //for sell-go dialog
        [SerializeField]
        private GameObject _goToHouseOnSellWidgetButton;
        [SerializeField]
        private GameObject _sellHouseButton;

        //for buy-only dialog:
        [SerializeField]
        private GameObject _buyHouseButton;
        //buy price:
        [SerializeField]
        private UILabel _buyHousePriceLabel;

        /// <summary>
        /// Filled from GetCurrentPriceForSale, while the buy label uses the template's StartPrice,
        /// so the two shown prices can differ.
        /// </summary>
        [SerializeField]
        private UILabel _sellHousePriceLabel;

        //Action для передачи закрывающего dialog сигнала - в выбранный wiidget
        public Action<string> OnWindowClosedAction;

        /// <summary>
        /// Fetched in Awake; it plays both the show clip and the hide clip.
        /// </summary>
        protected Animation _dialogAnimation;
        /// <summary>
        /// Set by the first close request and not cleared afterwards, so repeated clicks during the
        /// hide animation still give one callback and one Close.
        /// </summary>
        protected bool _hideAnimationPlaying;

        private void Awake()
        {
            _dialogAnimation = GetComponent<Animation>();

            // Places MainRoot at (0, -2000, 0) in Awake, which runs before OnInitialize plays the
            // show animation.
            MainRoot.transform.position = new Vector3(0f, -2000f, 0f);
        }

        protected override void OnInitialize(Dictionary<string, object> showParams)
        {
            // The caller must supply "dialog_type" and "house_controller"; a missing key makes the
            // dictionary indexer throw, and a wrong value type makes the cast throw.
            HouseInteractionDialogType dialogType = (HouseInteractionDialogType)showParams["dialog_type"];
            SetDialogType(dialogType);

            UIEventListener.Get(_goToHouseButton).onClick += new UIEventListener.VoidDelegate(GoToHouseClicked);
            // Both go-to-house buttons share one handler, so the listener receives "go_to_house"
            // whether the OnlyGo widget or the GoOrSell widget was showing.
            UIEventListener.Get(_goToHouseOnSellWidgetButton).onClick += new UIEventListener.VoidDelegate(GoToHouseClicked);
            UIEventListener.Get(_sellHouseButton).onClick += new UIEventListener.VoidDelegate(SellHouseClicked);
            UIEventListener.Get(_buyHouseButton).onClick += new UIEventListener.VoidDelegate(BuyHouseClicked);
            UIEventListener.Get(_closingBackground).onClick += new UIEventListener.VoidDelegate(CloseClicked);

            // This controller is used only to fill the view here; the dialog keeps no reference to
            // it.
            var realtyHouseController = (RealtyHouseController)showParams["house_controller"];

            GameHelper.SetSprite(_houseIconSprite, realtyHouseController.GetTemplate().IconName);
            GameHelper.SetSpriteSizeByHeight(_houseIconSprite, 300, 500);

            _houseNameLabel.text = Localization.Get(realtyHouseController.GetTemplate().LocalizedName);
            _houseDescriptionLabel.text = Localization.Get(realtyHouseController.GetTemplate().LocalizedDescription);

            _buyHousePriceLabel.text = realtyHouseController.GetTemplate().StartPrice.ToString();
            _sellHousePriceLabel.text = realtyHouseController.GetCurrentPriceForSale().ToString();

            _dialogAnimation.Play("DialogShowAnimation");

            SoundManager.Instance.PlayUiSound("ui_slide_2");
        }

        private void GoToHouseClicked(GameObject go)
        {
            StartAnimatedClose("go_to_house");
        }

        private void SellHouseClicked(GameObject go)
        {
            StartAnimatedClose("sell_house");
        }

        private void BuyHouseClicked(GameObject go)
        {
            StartAnimatedClose("buy_house");
        }

        private void CloseClicked(GameObject go)
        {
            StartAnimatedClose("close");
        }

        private void SetDialogType(HouseInteractionDialogType dialogType)
        {
            // All four widgets are hidden first so that a widget from an earlier layout cannot
            // stay visible next to the new one.
            DisableAllWidgets();

            // A value that matches none of the four branches leaves every widget hidden.
            if (dialogType == HouseInteractionDialogType.Empty)
            {
                _emptyUiWidget.gameObject.SetActive(true);
            }
            else if (dialogType == HouseInteractionDialogType.OnlyGo)
            {
                _onlyGoUiWidget.gameObject.SetActive(true);
            }
            else if (dialogType == HouseInteractionDialogType.GoOrSell)
            {
                _goOrSellUiWidget.gameObject.SetActive(true);
            }
            else if (dialogType == HouseInteractionDialogType.OnlyBuy)
            {
                _onlyBuyUiWidget.gameObject.SetActive(true);
            }
        }

        private void DisableAllWidgets()
        {
            _emptyUiWidget.gameObject.SetActive(false);
            _onlyGoUiWidget.gameObject.SetActive(false);
            _goOrSellUiWidget.gameObject.SetActive(false);
            _onlyBuyUiWidget.gameObject.SetActive(false);
        }

        protected void StartAnimatedClose(string closeParam)
        {
            // The early return makes only the first click count; a later click cannot replace the
            // choice string or start a second coroutine.
            if (_hideAnimationPlaying)
            {
                return;
            }

            _hideAnimationPlaying = true;

            SoundManager.Instance.PlayUiSound("ui_slide_1", 0f, 0.3f);

            _dialogAnimation.Play("DialogHideAnimation");
            // The hide animation and the coroutine start together, so the 0.7 s wait covers the
            // animation before the dialog closes.
            StartCoroutine(CloseAnimationCoroutine(closeParam));
        }

        private IEnumerator CloseAnimationCoroutine(string closeParam)
        {
            yield return new WaitForSeconds(0.7f);

            if (OnWindowClosedAction != null)
            {
                // The callback runs before Close(), so the listener gets the choice while this
                // dialog is still open.
                OnWindowClosedAction(closeParam);
            }

            Close();
        }
    }
}
