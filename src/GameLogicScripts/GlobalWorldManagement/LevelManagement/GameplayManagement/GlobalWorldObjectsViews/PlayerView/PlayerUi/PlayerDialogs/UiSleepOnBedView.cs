/*
 * Runs a dialog where the player picks how many hours to skip by sleeping, from 1 to 12, and sees
 * the hour count and its price as the scroll bar moves. Initialization wires the close button, the
 * skip button and the scroll bar handler. The skip button hands the chosen hour count to
 * SkipTimeAction and then closes the dialog, and closing removes the scroll bar handler.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerDialogs
{
    public class UiSleepOnBedView : UiBaseDialogView
    {
        /// <summary>
        /// Price of one skipped hour; the shown price is the hour count times this value.
        /// </summary>
        public static int SKIP_ONE_HOUR_PRICE = 1;
        public GameObject CloseWindowButton;
        public GameObject SkipTimeButton;

        public UIScrollBar ScrollBar;
        public UILabel HourLabel;
        public UILabel PriceLabel;

        /// <summary>
        /// The opener sets this to receive the hour count when Skip is pressed; if it is null, Skip
        /// only closes the dialog.
        /// </summary>
        public Action<int> SkipTimeAction;

        private EventDelegate _scrollEventDelegate;

        protected override void OnInitialize(Dictionary<string, object> showParams)
        {
            UIEventListener.Get(this.CloseWindowButton).onClick += this.CloseWindow;
            UIEventListener.Get(this.SkipTimeButton).onClick += this.SkipTime;

            // Kept in a field so OnClose can remove this exact delegate from onChange.
            _scrollEventDelegate = new EventDelegate(this.OnScrollBarChanged);
            this.ScrollBar.onChange.Add(_scrollEventDelegate);
        }

        protected override void OnClose()
        {
            base.OnClose();

            if (_scrollEventDelegate != null && ScrollBar != null)
            {
                this.ScrollBar.onChange.Remove(_scrollEventDelegate);
            }
        }

        private void CloseWindow(GameObject go)
        {
            this.Close();
        }

        private void SkipTime(GameObject go)
        {
            if (SkipTimeAction != null)
            {
                // Uses the same mapping as OnScrollBarChanged, so the hours passed on match the
                // label.
                SkipTimeAction(1 + (int)(this.ScrollBar.value * 11f));
            }

            this.Close();
        }

        private void OnScrollBarChanged()
        {
            // Maps the 0..1 scroll value to 1..12 hours: 0 gives 1, 0.5 gives 1 + 5 = 6 (5.5
            // truncated), 1 gives 12.
            int hours = 1 + (int)(this.ScrollBar.value * 11f);

            this.HourLabel.text = hours + "/12";
            this.PriceLabel.text = (hours * SKIP_ONE_HOUR_PRICE).ToString();
        }
    }
}
