/*
 * Drives one inventory slot widget: it draws the bound ItemHolderSlot's item, highlights the
 * selected slot, and turns taps, long taps, drags and drops into events. The bound slot's
 * "OnItemChange" message triggers a redraw, and a click publishes ItemHolderSelected, which every
 * subscribed slot receives to pick its background colour. A long tap sets _wasLongTap, shows a
 * tooltip and blocks drag and drop until the next click clears the flag. Dragging empties the view
 * until the drag ends, and a drop publishes a move request from the dragged slot to this one.
 */
using System.Collections.Generic;
using CoreScripts;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.AndroidUtilities;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DisplayManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using DG.Tweening;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts.LongTap;
using GameLogicScripts.GameDataManagement.EventBusMessages;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.InventoryManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemsUi
{
	[RequireComponent(typeof(UILongTap))]
    public class ItemHolderSlotViewController : UiBaseWidgetView, ISubscriber, ICanUiLongTap, IModelViewSubscriber
	{
		public bool LockedOnDrop;
		public bool LockedOnDrag;

		[Header("Widgets")]
		public UISprite ItemIcon;
			
		public UISprite Background;
		public UILabel ItemAmountLabel;
		public ItemCategoryIconWidgetView ItemCategoryWidgetView;

		public Color UnselectedColor;
		public Color SelectedColor;

		protected bool _wasLongTap;
		protected int _startImageHeight;
		protected int _startRequirementImageHeight;
	    private Tweener _longTapAnimation;
	    protected UIbaseTooltip _showedTooltip;

		public ItemHolderSlot ItemHolderSlot { get; protected set; }
		/// <summary>
		/// This passes straight through to the bound slot, so reads reflect the slot's current
		/// holder and assignments replace it there.
		/// </summary>
		protected ItemHolder ItemHolder { get { return ItemHolderSlot.GetItem(); } set { ItemHolderSlot.SetItem(value); } }

		protected override void OnInitialize()
		{
			// The starting icon height is reused by UpdateView when sizing each item icon.
			_startImageHeight = ItemIcon.height;
            if (ItemCategoryWidgetView != null)
            {
                ItemCategoryWidgetView.Initialize();
                ItemCategoryWidgetView.Disable(false);
            }
            // Any colours set in the inspector are overwritten here with grey and green.
            UnselectedColor = Color.grey;
            SelectedColor = Color.green;

		    EventBus.Instance.Subscribe(Topic.ItemHolderSelected, this);

            UIEventListener.Get(gameObject).onClick += OnSlotClicked;
        }

	    protected void OnSlotClicked(GameObject go)
	    {
	        // A click that comes right after a long tap is the release of that tap, so it clears
	        // the flag and takes the long-tap branch instead of selecting the slot.
	        if (_wasLongTap)
	        {
	            _wasLongTap = false;
	            AfterSlotLongTapClicked();
	        }
	        else
	        {
	            AfterSlotClicked();
	        }
	    }

	    protected virtual void AfterSlotClicked()
	    {
	        EventBus.Instance.Publish(Topic.ItemHolderSelected, new ItemHolderSelectedMessage(ItemHolderSlot));
	    }

	    protected virtual void AfterSlotLongTapClicked()
	    {
        }

        public void SetItemHolderSlot(ItemHolderSlot itemHolderSlot, string slotRequirementType)
	    {
	        SetItemHolderSlot(itemHolderSlot);
	    }

        public virtual void SetItemHolderSlot(ItemHolderSlot itemHolderSlot)
		{
			ItemHolderSlot = itemHolderSlot;
			ItemHolderSlot.Subscribe(this);
			UpdateView();
		}

		protected virtual void UpdateView()
		{
            if (ItemHolder != ItemHolder.ItemHolderNull)
            {
                if (ItemCategoryWidgetView != null)
                {
                    ItemCategoryWidgetView.UpdateView(ItemHolder);
                }
                ItemIcon.enabled = true;
                GameHelper.SetSprite(ItemIcon, ItemHolder.Item.BaseProperties.Icon);
                GameHelper.SetSpriteSizeByHeight(ItemIcon, _startImageHeight, _startImageHeight);
                ItemAmountLabel.text = !ItemHolder.Item.BaseProperties.IsStackable ? string.Empty : ItemHolder.GetItemAmount().ToString();
            }
            else
            {
                ClearSlotView();
            }
		}

		private void ClearSlotView()
		{
			ItemIcon.enabled = false;
            ItemAmountLabel.text = string.Empty;
            Background.color = UnselectedColor;
            if (ItemCategoryWidgetView != null)
            {
                ItemCategoryWidgetView.Disable(false);
            }
        }

        /// <summary>
        /// Called by name by the UI event system; empty slots and slots blocked by CanDrag do not
        /// start a drag.
        /// </summary>
        void OnDragStart()
        {
            if (ItemHolder == ItemHolder.ItemHolderNull || !CanDrag()) return;

            LockedOnDrag = true;

			if (_longTapAnimation != null)
			{
				// Completing the long-tap tween runs its OnComplete, which resets the background
				// to the unselected colour.
				_longTapAnimation.Kill(true);
			}

            ClearItemInfoData();
            // The slot looks empty while its item is being dragged, and OnDragEnd redraws it.
            ClearSlotView();

			UiEventsBroadcaster.Instance.Publish(UiEventType.OnDragItemHolderSlot, new UiOnDragItemHolderSlot("OnDragStart", this));
        }

        void OnDrag(Vector2 delta)
        {
            if (!CanDrag()) return;

            if (!_wasLongTap)
            {
                UiEventsBroadcaster.Instance.Publish(UiEventType.OnDragItemHolderSlot, new UiOnDragItemHolderSlot("OnDragObjectMove", delta));
            }
        }

        void OnDragEnd()
        {
            if (!_wasLongTap)
            {
                UiEventsBroadcaster.Instance.Publish(UiEventType.OnDragItemHolderSlot, new UiOnDragItemHolderSlot("OnDragFinish", ItemHolderSlot));
                // Redraws the view that OnDragStart cleared.
                UpdateView();
                LockedOnDrag = false;
            }
        }

		void OnDrop(GameObject go)
		{
			if (LockedOnDrop || _wasLongTap) return;
			// go is the dragged widget and is expected to carry its own
			// ItemHolderSlotViewController, whose slot becomes the move source while this slot is
			// the target.
			var fromItemHolder = go.GetComponent<ItemHolderSlotViewController>();
			EventBus.Instance.Publish(Topic.InventoryEvents, new MoveItemHolderSlotMessage(fromItemHolder.ItemHolderSlot, ItemHolderSlot));
		}

		private void ClearItemInfoData()
        {
            Background.color = UnselectedColor;
        }

        void OnDestroy()
        {
            EventBus.Instance.Unsubscribe(Topic.ItemHolderSelected, this);
            ItemHolderSlot.Unsubscribe(this);
        }

        protected override void OnWidgetDisable()
        {
            // A widget disabled in the middle of a drag ends the drag itself, so the finish event
            // is still sent and the view is restored.
            if (LockedOnDrag)
            {
                OnDragEnd();
            }

            EventBus.Instance.Unsubscribe(Topic.ItemHolderSelected, this);
        }

        protected override void OnWidgetEnable()
        {
            EventBus.Instance.Subscribe(Topic.ItemHolderSelected, this);
        }

        public virtual void ReceiveMessage(BaseEventBusMessage baseMessage)
		{
		    // Empty slots ignore selection and keep the unselected background set when they were
		    // cleared.
		    if (ItemHolder == ItemHolder.ItemHolderNull)
		    {
                return;
		    }

			switch (baseMessage.MessageType)
			{
				case (Topic.ItemHolderSelected):
                    var itemHolderSelectedMessage = baseMessage as ItemHolderSelectedMessage;
					if (itemHolderSelectedMessage != null)
					    Background.color = (!itemHolderSelectedMessage.SelectedItemHolder.Equals(ItemHolderSlot) ? UnselectedColor : SelectedColor);
					break;
			}
		}

	    public void OnNewMessage(IModelViewEventBroadcaster model, string type, object body = null)
	    {
	        switch (type)
	        {
                // Redraws on the slot's item-change message; other message types are ignored.
                case "OnItemChange":
	                UpdateView();
	                break;
            }
	    }

	    public void OnLongTapStart(float longClickDuration)
	    {
	        // Each press starts with the flag cleared, so an earlier long tap cannot block the
	        // next click or drag.
	        _wasLongTap = false;
	        if (CanLongTap() && ItemHolder != ItemHolder.ItemHolderNull && !LockedOnDrag)
	        {
	            // Fades the background to SelectedColor over the long-tap duration, then sets it
	            // back to UnselectedColor when the tween completes.
	            _longTapAnimation = DOTween.To(() => Background.color, value => Background.color = value, SelectedColor, longClickDuration).OnComplete(() => Background.color = UnselectedColor);
	        }
	    }

	    public void OnLongTapCanceled()
	    {
	        if (CanLongTap() && ItemHolder != ItemHolder.ItemHolderNull && !LockedOnDrag)
	        {
	            // Kill(true) completes the tween, so its OnComplete resets the background, and any
	            // open tooltip is closed as well.
	            _longTapAnimation.Kill(true);
	            if (_showedTooltip != null)
	            {
	                _showedTooltip.Disable(true);
	            }
	        }
	    }

	    public void OnLongTap(GameObject go)
	    {
	        if (CanLongTap() && ItemHolder != ItemHolder.ItemHolderNull && !LockedOnDrag)
	        {
	            // Set before the tooltip opens, so the release click goes to
	            // AfterSlotLongTapClicked and drag and drop stay blocked.
	            _wasLongTap = true;
                VibratorWrapper.Vibrate(0.05f);
	            var tooltipParams = new Dictionary<string, object>();
	            tooltipParams.Add("TooltipModel", ItemHolder);
	            // The tooltip is placed using the world position of the main root widget's
	            // transform.
	            tooltipParams.Add("parentLocalCorners", MainRoot.GetComponent<UIWidget>().cachedTransform.position);
	            _showedTooltip = GameManager.Instance.DisplayManager.ShowTooltip(UiTooltipType.ItemHolderTooltip, tooltipParams);
	        }
	    }

	    public virtual bool CanDrag()
	    {
	        // The base rule forbids dragging an empty slot or dragging during a long tap, and
	        // subclasses may narrow it further.
	        return !_wasLongTap && ItemHolder != ItemHolder.ItemHolderNull;
	    }

	    public virtual bool CanLongTap()
	    {
	        return true;
	    }
    }
}
