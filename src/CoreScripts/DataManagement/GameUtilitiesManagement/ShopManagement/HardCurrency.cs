/*
 * Keeps the hard-currency balance in two parts, a general balance and a purchase balance, and
 * saves each through FileReadWriteSaveHelper. The constructor loads both parts and publishes the
 * object as Instance. Every write publishes a money_changed event with the combined total and adds
 * the absolute change to a running delta. The files are rewritten once that delta passes 700, or
 * when SaveData is called. PayPrice spends the general balance first and takes only the shortfall
 * from the purchase balance.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using CoreScripts.DataManagement.SaveLoadManagement;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement
{
    public class HardCurrency
    {
        /// <summary>
        /// Assigned in the constructor, so it points at the most recently constructed HardCurrency.
        /// </summary>
        public static HardCurrency Instance { get; private set; }

        //Для того чтобы сохранялось лишь при смене значений.
        private int _currentDelta;

        /// <summary>
        /// The general balance, which PayPrice drains before it touches _purchaseMoneyAmount;
        /// in-app purchase credits go to the second field.
        /// </summary>
        private readonly LockedInt _moneyAmount;
        private readonly LockedInt _purchaseMoneyAmount;

        /// <summary>
        /// Each part has its own key and file key, so the two balances are stored and read
        /// independently.
        /// </summary>
        private const string HARD_CURRENCY_KEY          = "HardCurrency";
        private const string HARD_CURRENCY_PURCHASE_KEY = "HardCurrencyPurchase";

        private const string HARD_CURRENCY_FILE_KEY          = "HARD_CURRENCY_FILE_KEY_PLACEHOLDER";
        private const string HARD_CURRENCY_PURCHASE_FILE_KEY = "HARD_CURRENCY_PURCHASE_FILE_KEY_PLACEHOLDER";

        public HardCurrency()
        {
            Instance = this;

            _moneyAmount = new LockedInt();
            _moneyAmount.Value = GetMoneyAmountFromPrefs();

            _purchaseMoneyAmount = new LockedInt();
            _purchaseMoneyAmount.Value = GetPurchaseMoneyAmountFromPrefs();

            _currentDelta = 0;
        }

        /// <summary>
        /// Stores the given absolute value. The delta only feeds the save threshold and its sign is
        /// dropped, so callers must compute both consistently.
        /// </summary>
        public void WriteMoney(int newMoneyAmount, int delta)
        {
            _moneyAmount.Value =  newMoneyAmount;
            _currentDelta += Mathf.Abs(delta);

            NotifyAndSaveIfNeeded();
        }

        public void WritePurchaseMoney(int newMoneyAmount, int delta)
        {
            _purchaseMoneyAmount.Value = newMoneyAmount;
            _currentDelta += Mathf.Abs(delta);

            NotifyAndSaveIfNeeded();
        }

        public int GetMoneyAmount()
        {
            return _moneyAmount.Value;
        }

        public int GetPurchaseMoneyAmount()
        {
            return _purchaseMoneyAmount.Value;
        }

        public int GetTotalMoneyAmount()
        {
            return _moneyAmount.Value + _purchaseMoneyAmount.Value;
        }

        /// <summary>
        /// A negative price returns false and changes nothing.
        /// </summary>
        public bool PayPrice(int price, bool showDialog = true)
        {
            if (price < 0)
            {
                return false;
            }

            int moneyValue         = _moneyAmount.Value;
            int purchaseMoneyValue = _purchaseMoneyAmount.Value;

            if (price <= moneyValue + purchaseMoneyValue)
            {
                // Example: general 30, purchase 100, price 50. moneyValue becomes -20, so the
                // purchase balance is set to 80 with delta 20. The general balance is then set to
                // 0 with delta 30, which publishes two events and adds 50 to the delta.
                moneyValue -= price;

                if (moneyValue < 0)
                {
                    purchaseMoneyValue += moneyValue;
                    WritePurchaseMoney(purchaseMoneyValue, moneyValue);
                    moneyValue = 0;
                }

                // The delta is measured against the value stored before this write, so it equals
                // the amount taken from the general balance.
                WriteMoney(moneyValue, _moneyAmount.Value - moneyValue);

                return true;
            }

            // Reached only when the combined balance is below the price; passing showDialog as
            // false suppresses the warning.
            if (showDialog)
            {
                var settings = new Dictionary<string, object>
                {
                    {"text", "ui-not_enough_money"},
                    {"title", "ui-warning"},
                    {"depth", 5002},
                };

                CoreScripts.DisplayManagement.DisplayManager.Instance.ShowDialogView("WarningDialogView", settings);
            }

            return false;
        }

        /// <summary>
        /// Flushes pending changes regardless of the 700 threshold, and does nothing if nothing
        /// changed since the last save.
        /// </summary>
        public void SaveData()
        {
            if (_currentDelta > 0)
            {
                SaveMoneyInPrefs();
            }
        }

        private void NotifyAndSaveIfNeeded()
        {
            EventBus.Instance.Publish(Topic.MoneyEvents, new BaseEventBusMessage(Topic.MoneyEvents, "money_changed", GetTotalMoneyAmount()));

            // Example: three changes of 300 give 300, 600, then 900, so only the third write
            // saves; smaller totals wait for SaveData.
            if (_currentDelta > 700)
            {
                SaveMoneyInPrefs();
            }
        }

        private void SaveMoneyInPrefs()
        {
            FileReadWriteSaveHelper.Instance.StartSaveJob(new FileReadWriteSaveHelper.SaveData(HARD_CURRENCY_KEY, _moneyAmount.Value.ToString(), HARD_CURRENCY_FILE_KEY));
            FileReadWriteSaveHelper.Instance.StartSaveJob(new FileReadWriteSaveHelper.SaveData(HARD_CURRENCY_PURCHASE_KEY, _purchaseMoneyAmount.Value.ToString(), HARD_CURRENCY_PURCHASE_FILE_KEY));

            // Resetting here makes the delta count only the changes made after these save jobs
            // start.
            _currentDelta = 0;
        }

        private int GetMoneyAmountFromPrefs()
        {
            var result = FileReadWriteSaveHelper.Instance.ReadDataFromFile(HARD_CURRENCY_KEY, HARD_CURRENCY_FILE_KEY);

            // A missing or empty value gives 0; a non-numeric string makes Convert.ToInt32 throw a
            // FormatException.
            if (!string.IsNullOrEmpty(result))
            {
                return System.Convert.ToInt32(result);
            }
            
            return 0;
        }

        private int GetPurchaseMoneyAmountFromPrefs()
        {
            var result = FileReadWriteSaveHelper.Instance.ReadDataFromFile(HARD_CURRENCY_PURCHASE_KEY, HARD_CURRENCY_PURCHASE_FILE_KEY);

            if (!string.IsNullOrEmpty(result))
            {
                return System.Convert.ToInt32(result);
            }

            return 0;
        }
    }
}
