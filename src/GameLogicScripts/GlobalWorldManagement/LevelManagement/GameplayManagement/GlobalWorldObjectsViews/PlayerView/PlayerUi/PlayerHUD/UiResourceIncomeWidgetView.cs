/*
 * Pops up a short notice when an item is dropped or added, showing its icon, localized name and a
 * "+amount" label, then hides it again. OnInitialize subscribes to the two item events.
 * ReceiveUiEvent routes item messages to SetItem and log-text messages to SetData; both fill the
 * labels, enable the widget and restart FadeCoroutine. Only one fade runs at a time, tracked in
 * _fadeCoroutine, and OnDestroy unsubscribes and stops it.
 */
using System.Collections;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public class UiResourceIncomeWidgetView : UiBaseWidgetView, IUiEventSubscriber
    {

        [SerializeField]
        private UISprite _resourceIcon;
        
        [SerializeField]
        private UILabel _resourceNameLabel;
        
        [SerializeField]
        private UILabel _resChangedAmount;

        /// <summary>
        /// The running pop-and-hide coroutine, kept so a new notice can stop it; otherwise an older
        /// coroutine could hide the newer notice early.
        /// </summary>
        private Coroutine _fadeCoroutine;

        protected override void OnInitialize()
        {
            UiEventsBroadcaster.Instance.Subscribe(UiEventType.OnItemDrop, this);
            UiEventsBroadcaster.Instance.Subscribe(UiEventType.OnItemAdd, this);
        }

        /// <summary>
        /// Stopping the old fade first restarts the timer, so a second item arriving 1 second after
        /// the first stays shown for the full 2 seconds. An amount of 3 shows as "+3".
        /// </summary>
        private void SetItem(ItemBase addedItem, int amount)
        {
            if (_fadeCoroutine != null)
            {
                StopCoroutine(_fadeCoroutine);
            }

            _resourceIcon.enabled = true;
            GameHelper.SetSprite(_resourceIcon, addedItem.BaseProperties.Icon);
            _resourceNameLabel.text = Localization.Get(addedItem.BaseProperties.LocalizedName);
            _resChangedAmount.text = "+" + amount;

            Enable();
            
            _fadeCoroutine = StartCoroutine(FadeCoroutine());
        }

        private void SetData(string spriteName, string amountLabelText, string nameLabelText)
        {
            if (_fadeCoroutine != null)
            {
                StopCoroutine(_fadeCoroutine);
            }

            // An empty sprite name hides the icon. Log text takes this path, since it passes empty
            // sprite and amount strings.
            if (string.IsNullOrEmpty(spriteName))
            {
                _resourceIcon.enabled = false;
            }
            else
            {
                _resourceIcon.enabled = true;
                GameHelper.SetSprite(_resourceIcon, spriteName);
            }

            _resourceNameLabel.text = nameLabelText;
            _resChangedAmount.text = amountLabelText;
        
            Enable();
            
            _fadeCoroutine = StartCoroutine(FadeCoroutine());
        }
    
        /// <summary>
        /// Scales the root up to 1.25 over 0.2 seconds, tweens it back to 1 over the next 0.2, and
        /// after 1.8 more seconds disables the widget, so a notice shows for about 2 seconds from
        /// the start.
        /// </summary>
        private IEnumerator FadeCoroutine()
        {
            TweenScale.Begin(MainRoot.gameObject, 0.2f, new Vector3(1.25f,1.25f,1.25f));
            
            yield return new WaitForSeconds(0.2f);
            
            TweenScale.Begin(MainRoot.gameObject, 0.2f, Vector3.one);
            
            yield return new WaitForSeconds(1.8f);

            Disable();
        }

        private void OnDestroy()
        {
            UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.OnItemDrop, this);
            UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.OnItemAdd, this);
            UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.ShowLogText, this);
            if (_fadeCoroutine != null)
            {
                StopCoroutine(_fadeCoroutine);
            }
        }

        public void ReceiveUiEvent(UiEventBase uiEvent)
        {
            if (uiEvent.MessageType == UiEventType.OnItemDrop)
            {
                UiOnItemDropMessage message = uiEvent as UiOnItemDropMessage;
                
                SetItem(message.Item, message.Amount);
            } 
            else if (uiEvent.MessageType == UiEventType.OnItemAdd)
            {
                UiOnItemAddMessage message = uiEvent as UiOnItemAddMessage;
                
                SetItem(message.Item, message.Amount);
            } else if (uiEvent.MessageType == UiEventType.ShowLogText)
            {
                UiShowLogTextMessage message = uiEvent as UiShowLogTextMessage;
                
                SetData(string.Empty, string.Empty,  message.MessageText);
            }
        }
    }
}
