/*
 * Controls the player's PDA panel, a tabbed window with five category buttons and a close button.
 * Each category creates its child view from an asset reference the first time it is chosen, places
 * it in a shared container and reuses it afterwards. Switching between categories fades the old
 * view out and the new one in. While that coroutine runs, its handle blocks further button clicks.
 * _selectedCategory is updated before a switch begins, and it decides which view OnShow refreshes.
 * The money label follows money change events from the event bus; the panel subscribes in
 * OnInitialize and unsubscribes in OnManualDestroy.
 */
using System.Collections.Generic;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using UnityEngine;
using CoreScripts.DataManagement.GameUtilitiesManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;
using GameLogicScripts.GlobalWorldManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents;
using System;
using System.Collections;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using EventBusController = CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement.ShopUi;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.SoundManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.RealtyManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkQuestsManagement;
using UnityEngine.SocialPlatforms;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.PlayerPdaUi
{
    public class UiPlayerPdaPanel : UiBasePanelView,
            IUiButtonLinkedView, EventBusController.ISubscriber
    {
        [SerializeField]
        private UILabel _moneyBalanceLabel;
        [SerializeField]
        private UiButtonController _closeWindowButton;

        //ItemsMenu
        [SerializeField]
        private UiButtonController _itemsShopButton;

        //InappShop
        [SerializeField]
        private UiButtonController _inappShopButton;

        //SettingsView
        [SerializeField]
        private UiButtonController _settingsViewButton;

        //PropertyView
        [SerializeField]
        private UiButtonController _propertyViewButton;

        //WorkQuestsView
        [SerializeField]
        private UiButtonController _workQuestsViewButton;

        /// <summary>
        /// Starts as ItemsShop; on the first OnInitialize, GetActiveChildPanelByCategory then
        /// returns the still-null _itemsShopView as the previous view, so the first view appears at
        /// once without a fade.
        /// </summary>
        private SelectedPdaCategory _selectedCategory = SelectedPdaCategory.ItemsShop;

        /// <summary>
        /// Background colours for the category buttons; SelectButton and UnSelectButton switch
        /// between them.
        /// </summary>
        [SerializeField]
        private Color _unselectedColor;
        [SerializeField]
        private Color _selectedColor;

        [SerializeField]
        private UIWidget _childPanelContainer;

        /// <summary>
        /// Each child view stays null until its category is first chosen, and is then kept and
        /// reused instead of being created again.
        /// </summary>
        private UiItemsShopView _itemsShopView;
        private UiInappShopView _inappShopView;
        private UiSettingsView _settingsView;
        private UiRealtyView _realtyView;
        private UiWorkLocationsView _workquestsView;

        /// <summary>
        /// Not null only while ChangeChildScreenCoroutine runs; ButtonClicked and ChangeChildScreen
        /// both treat a non-null value as a lock.
        /// </summary>
        private Coroutine _changeChildWidgetCoroutine;

        protected override void OnInitialize(Dictionary<string, object> showParams)
        {
            // Every button reports its clicks back to this panel through ButtonClicked and
            // ButtonPressed.
            _closeWindowButton.Initialize(this);
            _itemsShopButton.Initialize(this);
            _inappShopButton.Initialize(this);
            _settingsViewButton.Initialize(this);
            _propertyViewButton.Initialize(this);
            _workQuestsViewButton.Initialize(this);

            // Fills the label with the current amount right away, because the subscription below
            // only reports later changes.
            RefreshMoneyAmount(HardCurrency.Instance.GetTotalMoneyAmount());

            EventBusController.EventBus.Instance.Subscribe(EventBusController.Topic.MoneyEvents, this);

            // All buttons are reset and every existing child view is disabled before the items
            // shop is shown, so a repeated initialize starts from a single visible view.
            DeactivatedViewOnAllButtons();
            DisableAllChildPanels();
            ShowItemsShop();
        }

        protected override void OnShow()
        {
            // Refreshes only the view of the selected category, and only when that view has
            // already been created.
            UiBaseWidgetView activeChildPanel = GetActiveChildPanelByCategory(_selectedCategory);
            if (activeChildPanel != null)
            {
                activeChildPanel.RefreshView();
            }
        }

        protected override void OnHide()
        {
        }


        //listen to buttons
        public void ButtonClicked(UiButtonController button)
        {
            // Clicks that arrive during a cross-fade are dropped completely, with no sound and no
            // selection change.
            if (_changeChildWidgetCoroutine != null)
            {
                return;
            }

            if (button == _itemsShopButton)
            {
                // Choosing the tab that is already open returns before the sound, so nothing
                // happens at all.
                if (_selectedCategory == SelectedPdaCategory.ItemsShop)
                {
                    return;
                }

                ShowItemsShop();
            }
            else if (button == _inappShopButton)
            {
                if (_selectedCategory == SelectedPdaCategory.InappShop)
                {
                    return;
                }

                ShowInappShop();
            }
            else if (button == _settingsViewButton)
            {
                if (_selectedCategory == SelectedPdaCategory.Settings)
                {
                    return;
                }

                ShowSettings();
            }
            else if (button == _propertyViewButton)
            {
                if (_selectedCategory == SelectedPdaCategory.Property)
                {
                    return;
                }

                ShowProperty();
            }
            else if (button == _workQuestsViewButton)
            {
                if (_selectedCategory == SelectedPdaCategory.Work)
                {
                    return;
                }

                ShowWorkQuests();
            }
            else if (button == _closeWindowButton)
            {
                CloseWindow();
            }

            // Also plays after the close button and after any button this method does not
            // recognise.
            SoundManager.Instance.PlayUiSound("ui_slide_2");
        }

        //listen to money change
        public void ReceiveMessage(EventBusController.BaseEventBusMessage baseMessage)
        {
            if (baseMessage.MessageType == EventBusController.Topic.MoneyEvents
                && baseMessage.MessageName == "money_changed")
            {
                // Expects CustomData to hold the new total as an int; any other type makes this
                // cast throw.
                RefreshMoneyAmount((int)baseMessage.CustomData);
            }
        }

        /// <summary>
        /// Returns null for a category whose view has not been created yet; the Show methods pass
        /// that null on as "no previous view".
        /// </summary>
        private UiBaseWidgetView GetActiveChildPanelByCategory(SelectedPdaCategory cat)
        {
            if (cat == SelectedPdaCategory.ItemsShop)
            {
                return _itemsShopView;
            }
            else if (cat == SelectedPdaCategory.InappShop)
            {
                return _inappShopView;
            }
            else if (cat == SelectedPdaCategory.Settings)
            {
                return _settingsView;
            }
            else if (cat == SelectedPdaCategory.Property)
            {
                return _realtyView;
            }
            else if (cat == SelectedPdaCategory.Work)
            {
                return _workquestsView;
            }
            else
            {
                return null;
            }
        }

#region Show childes

        private void ShowItemsShop()
        {
            // The previous view has to be read before _selectedCategory is overwritten, because
            // the lookup depends on it.
            UiBaseWidgetView previousView = GetActiveChildPanelByCategory(_selectedCategory);

            _selectedCategory = SelectedPdaCategory.ItemsShop;
            DeactivatedViewOnAllButtons();

            SelectButton(_itemsShopButton);

            if (_itemsShopView == null)
            {
                // The view is created inside the container, so all child views share one parent
                // and one layout area.
                GameObject spawnedPromoZoneWidget = AssetResourcesManager.InstantiateFromReference("ItemsShopView", _childPanelContainer.gameObject);
                _itemsShopView = spawnedPromoZoneWidget.GetComponent<UiItemsShopView>();
                // Starts fully transparent so that it does not show before ChangeChildScreen makes
                // it visible.
                _itemsShopView.GetRootWidget().alpha = 0f;
                _itemsShopView.Initialize();
            }

            ChangeChildScreen(previousView, _itemsShopView);
        }

        /// <summary>
        /// Unlike the other Show methods, this one is public, and it has no check for the InappShop
        /// tab already being open.
        /// </summary>
        public void ShowInappShop()
        {
            UiBaseWidgetView previousView = GetActiveChildPanelByCategory(_selectedCategory);

            _selectedCategory = SelectedPdaCategory.InappShop;
            DeactivatedViewOnAllButtons();

            SelectButton(_inappShopButton);

            if (_inappShopView == null)
            {
                GameObject spawnedPromoZoneWidget = AssetResourcesManager.InstantiateFromReference("InappShopView", _childPanelContainer.gameObject);
                _inappShopView = spawnedPromoZoneWidget.GetComponent<UiInappShopView>();
                _inappShopView.GetRootWidget().alpha = 0f;
                _inappShopView.Initialize();
            }

            ChangeChildScreen(previousView, _inappShopView);
        }

        private void ShowSettings()
        {
            UiBaseWidgetView previousView = GetActiveChildPanelByCategory(_selectedCategory);

            _selectedCategory = SelectedPdaCategory.Settings;
            DeactivatedViewOnAllButtons();

            SelectButton(_settingsViewButton);

            if (_settingsView == null)
            {
                GameObject spawnedPromoZoneWidget = AssetResourcesManager.InstantiateFromReference("SettingsView", _childPanelContainer.gameObject);
                _settingsView = spawnedPromoZoneWidget.GetComponent<UiSettingsView>();
                 _settingsView.GetRootWidget().alpha = 0f;
                  _settingsView.Initialize();
            }

            ChangeChildScreen(previousView, _settingsView);
        }

        private void ShowProperty()
        {
            UiBaseWidgetView previousView = GetActiveChildPanelByCategory(_selectedCategory);

            _selectedCategory = SelectedPdaCategory.Property;
            DeactivatedViewOnAllButtons();

            SelectButton(_propertyViewButton);

            if (_realtyView == null)
            {
                GameObject spawnedPromoZoneWidget = AssetResourcesManager.InstantiateFromReference("RealtyView", _childPanelContainer.gameObject);
                _realtyView = spawnedPromoZoneWidget.GetComponent<UiRealtyView>();
                 _realtyView.GetRootWidget().alpha = 0f;
                  _realtyView.Initialize();
            }

            ChangeChildScreen(previousView, _realtyView);
        }

        private void ShowWorkQuests()
        {
            UiBaseWidgetView previousView = GetActiveChildPanelByCategory(_selectedCategory);

            _selectedCategory = SelectedPdaCategory.Work;
            DeactivatedViewOnAllButtons();

            SelectButton(_workQuestsViewButton);

            if (_workquestsView == null)
            {
                GameObject spawnedPromoZoneWidget = AssetResourcesManager.InstantiateFromReference("WorkQuestsView", _childPanelContainer.gameObject);
                _workquestsView = spawnedPromoZoneWidget.GetComponent<UiWorkLocationsView>();
                 _workquestsView.GetRootWidget().alpha = 0f;
                  _workquestsView.Initialize();
            }

            ChangeChildScreen(previousView, _workquestsView);
        }

        /// <summary>
        /// Each view is checked for null first, because only categories that have been opened have
        /// a view.
        /// </summary>
        private void DisableAllChildPanels()
        {
            if (_itemsShopView != null)
            {
                _itemsShopView.Disable();
            }

            if (_inappShopView != null)
            {
                _inappShopView.Disable();
            }

            if (_settingsView != null)
            {
                _settingsView.Disable();
            }

            if (_realtyView != null)
            {
                _realtyView.Disable();
            }

            if (_workquestsView != null)
            {
                _workquestsView.Disable();
            }
        }


#endregion

#region Buttons helpers

        /// <summary>
        /// Run before SelectButton in every Show method, so only the newly chosen button keeps the
        /// selected look.
        /// </summary>
        private void DeactivatedViewOnAllButtons()
        {
            UnSelectButton(_itemsShopButton);
            UnSelectButton(_inappShopButton);
            UnSelectButton(_settingsViewButton);
            UnSelectButton(_propertyViewButton);
            UnSelectButton(_workQuestsViewButton);
        }

        private void SelectButton(UiButtonController button)
        {
            button.SetBackgroundSpriteColor(_selectedColor);

            // Tweens only when the button is at rest at scale 1.0; at 1.1, the difference of about
            // 0.1000000 is not below 0.1f, so an already selected button is not tweened again.
            if (Math.Abs(button.GetBackgroundSprite().transform.localScale.x - 1.0f) < 0.1f)
            {
                button.TweenScaleX(1.1f, 0.1f);
                // The selected button gets depth 4 and unselected buttons get depth 3, so the
                // enlarged button draws above its neighbours.
                button.GetBackgroundSprite().depth = 4;
            }
        }

        private void UnSelectButton(UiButtonController button)
        {
            button.SetBackgroundSpriteColor(_unselectedColor);

            // Shrinks only a button that is at 1.1; a button at 1.0 differs by about 0.1 and is
            // skipped, so calling this on every button is harmless.
            if (Math.Abs(button.GetBackgroundSprite().transform.localScale.x - 1.1f) < 0.1f)
            {
                button.TweenScaleX(1.0f, 0.1f);
                button.GetBackgroundSprite().depth = 3;
            }
        }

        #endregion

        #region Child screen switching
        private void ChangeChildScreen(UiBaseWidgetView fromWidget, UiBaseWidgetView toWidget)
        {
            // If a switch is already running, this request is skipped, although the calling Show
            // method has already changed the category and the button colours.
            if (_changeChildWidgetCoroutine == null)
            {
                // With no previous view (on first open), the target is made visible at once and no
                // coroutine is started, so the lock is never taken.
                if (fromWidget == null)
                {
                    toWidget.GetRootWidget().alpha = 1;
                    toWidget.Enable();
                    return;
                }

                _changeChildWidgetCoroutine = StartCoroutine(ChangeChildScreenCoroutine(fromWidget, toWidget));
            }
        }

        private IEnumerator ChangeChildScreenCoroutine(UiBaseWidgetView fromWidget, UiBaseWidgetView toWidget)
        {
            // Fades the old view to alpha 0 over 0.1 s and waits that long before disabling it, so
            // it disappears before the new view is enabled.
            TweenAlpha.Begin(fromWidget.GetRootWidget().gameObject, 0.1f, 0f);
            yield return new WaitForSeconds(0.1f);
            fromWidget.Disable();

            // Alpha is set to 0 again before Enable, because a reused view may still have alpha 1
            // from an earlier display.
            toWidget.GetRootWidget().alpha = 0;
            toWidget.Enable();
            TweenAlpha.Begin(toWidget.GetRootWidget().gameObject, 0.1f, 1f);
            yield return new WaitForSeconds(0.1f);

            // The lock is released only after both 0.1 s fades, so every switch blocks input for
            // about 0.2 s.
            _changeChildWidgetCoroutine = null;
        }
        #endregion

        #region Money management

        private void RefreshMoneyAmount(int newAmount)
        {
            _moneyBalanceLabel.text = newAmount.ToString();
        }

#endregion


        #region CloseWindow
        private void CloseWindow()
        {
            // The panel does not close itself; it publishes "LeavePad" on PlayerEvents with a
            // "SelectEmptyHands" key and a null ItemHolder, and a subscriber of that topic handles
            // the exit.
            EventBusController.EventBus.Instance.Publish(EventBusController.Topic.PlayerEvents, new EventBusController.BaseEventBusMessage(EventBusController.Topic.PlayerEvents, "LeavePad",
                new KeyValuePair<string, ItemHolder>("SelectEmptyHands", null)));
        }
        #endregion


        #region Unused buttons

        /// <summary>
        /// Required by IUiButtonLinkedView; the panel reacts only to completed clicks, through
        /// ButtonClicked.
        /// </summary>
        public void ButtonPressed(UiButtonController button, bool pressed)
        {
        }
#endregion

        protected override void OnManualDestroy()
        {
            // Matches the Subscribe in OnInitialize so that the event bus stops delivering money
            // events to this panel.
            EventBusController.EventBus.Instance.Unsubscribe(EventBusController.Topic.MoneyEvents, this);
        }
    }
}
