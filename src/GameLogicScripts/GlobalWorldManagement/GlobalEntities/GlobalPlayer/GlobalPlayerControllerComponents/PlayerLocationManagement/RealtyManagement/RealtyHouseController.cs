/*
 * Models one house the player may own: its template, its ownership, and a RealtyHouseInfoData
 * holding the cost and the dirt and garbage baseline. A controller is built either from a
 * template, with reset data and the template's default ownership, or from a saved HouseSaveModel.
 * While the player is in the house, UpdateDataFromLevel records the first-visit dirt and garbage
 * counts. UpdateCurrentCost then turns the level's current dirt, garbage, room comfort and placed
 * items into CurrentCost, which is what selling pays out. RealtyHouseInfoData and
 * RealtyHouseInfoDataSaveModel carry that data to and from JSON.
 */
using System;
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.DataManagement.GameUtilitiesManagement.Evaluators;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.RealtyManagement
{
    public class RealtyHouseController
    {
        private PlayerRealtyController _realtyController;
        private RealtyHouseTemplate _realtyHouseTemplate;
        public RealtyHouseInfoData RealtyHouseInfoData;
        
        private bool _playerIsOwner;
        private bool _playerCanSellIt;
        /// <summary>
        /// Weight on the dirt-and-garbage coefficient in UpdateCurrentCost, so a coefficient of 0.3
        /// lowers comfort by 30.
        /// </summary>
        private const float MaxDirtDiscomfort = -100f;

        public RealtyHouseController(HouseSaveModel saveModel, PlayerRealtyController realtyController)
        {
            _realtyController = realtyController;

            _realtyHouseTemplate = saveModel.RealtyHouseData;
            RealtyHouseInfoData = new RealtyHouseInfoData(saveModel.InfoDataSaveModel);

            _playerIsOwner = saveModel.PlayerIsOwner;
            // Whether the house can be sold always comes from the template, not from the save.
            _playerCanSellIt = _realtyHouseTemplate.PlayerCanSellIt;
        }
        
        public RealtyHouseController(RealtyHouseTemplate realtyHouseTemplate, PlayerRealtyController realtyController)
        {
            _realtyController = realtyController;

            _realtyHouseTemplate = realtyHouseTemplate;
            RealtyHouseInfoData = new RealtyHouseInfoData();
            // A new house starts at the template's minimum price and is flagged new, so the first
            // level update records its dirt baseline.
            RealtyHouseInfoData.ResetData(realtyHouseTemplate);

            _playerIsOwner = realtyHouseTemplate.PlayerIsOwnerByDefault;
            _playerCanSellIt = _realtyHouseTemplate.PlayerCanSellIt;
        }

        public RealtyHouseTemplate GetTemplate()
        {
            return _realtyHouseTemplate;
        }

        public bool IsPlayerInside()
        {
            return _realtyController.IsPlayerInside(this);
        }

        public bool IsPlayerOwner()
        {
            return _playerIsOwner;
        }

        public bool IsPlayerCanSellIt()
        {
            return _playerCanSellIt;
        }

        /// <summary>
        /// Buys at the template's StartPrice, not at CurrentCost. It returns false when the house
        /// is already owned or the payment fails, and marks the realty controller dirty only on
        /// success.
        /// </summary>
        public bool BuyHouse()
        {
            if (IsPlayerOwner())
            {
                return false;
            }

            int housePrice = _realtyHouseTemplate.StartPrice;

            if (HardCurrency.Instance.PayPrice(housePrice, true))
            {
                _playerIsOwner = true;
                _realtyController.SetDirty(true);
                return true;
            }

            return false;
        }
        
        public bool SellHouse()
        {
            if (!IsPlayerOwner())
            {
                return false;
            }
            
            // The sale price is the last computed CurrentCost, which is only refreshed while the
            // player is inside, through UpdateDataFromLevel or GetSaveModel.
            int housePrice = GetCurrentPriceForSale();

            int moneyAmount = HardCurrency.Instance.GetMoneyAmount();
            moneyAmount += housePrice;
            
            // Credits the sale price on top of the balance read just before.
            HardCurrency.Instance.WriteMoney(moneyAmount, housePrice);

            _playerIsOwner = false;
            
            // The reset returns the cost to the minimum price and sets IsNewHouse, so a later
            // visit records a new dirt and garbage baseline.
            RealtyHouseInfoData.ResetData(_realtyHouseTemplate);

            GlobalWorldController.Instance.GameLocationManager.ClearLocationSaveData(_realtyHouseTemplate.GameLocationName);

            GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.
                PlayerRealtyController.SetDirty(true);
            
            // Requests a save through the event bus right after the realty controller has been
            // marked dirty.
            EventBus.Instance.Publish(Topic.SaveGame, new BaseEventBusMessage(Topic.SaveGame, "SaveGame", null));

            return true;
        }

        public int GetCurrentPriceForSale()
        {
            return RealtyHouseInfoData.CurrentCost;
        }
        
        public HouseSaveModel GetSaveModel()
        {
            HouseSaveModel result = new HouseSaveModel();

            // Cost is recalculated only for the current house, because UpdateCurrentCost reads the
            // loaded level's rooms and item managers. Every other house keeps its stored cost.
            if (_realtyController.IsPlayerInside(this))
            {
                UpdateCurrentCost();
            }

            result.PlayerIsOwner = _playerIsOwner;
            result.RealtyHouseData = _realtyHouseTemplate;
            result.InfoDataSaveModel = RealtyHouseInfoData.GetSaveModel();

            return result;
        }

        public void GoToHouse()
        {
            _realtyController.GoToHouse(this);
        }

        public void UpdateDataFromLevel(List<RoomController> houseRooms)
        {
            // On the first update after creation or a sale, the level's dirt and garbage totals
            // become the baseline that GetDirtAndGarbageCoefficient divides by.
            if (RealtyHouseInfoData.IsNewHouse)
            {
                int dirtCountAtStart = 0;
                int garbageCountAtStart = 0;

                foreach (var room in houseRooms)
                {
                    dirtCountAtStart += room.GetDirtySpotsCountInThisRoom();
                    garbageCountAtStart += room.GetGarbageCountInThisRoom();
                }

                RealtyHouseInfoData.StartDirtCount = dirtCountAtStart;
                RealtyHouseInfoData.StartGarbageCount = garbageCountAtStart;

                RealtyHouseInfoData.IsNewHouse = false;
            }

            UpdateCurrentCost();
        }

        private void UpdateCurrentCost()
        {
            GameplayManager gameplayManager = LevelManager.Instance.GameplayManager;
            List<RoomController> houseRooms = gameplayManager.HouseManager.GetAllRooms();

            int currentHouseDirtCount = 0;
            int currentHouseGarbageCount = 0;
            float currentHouseComfort = 0;
            float additionalItemsComfort = 0;
            int itemsTotalCost = 0;

            // Each item manager adds to the same two ref totals, so comfort and cost accumulate
            // across all five managers.
            gameplayManager.FurnitureItemsManager.GetItemsComfortCoefficientAndTotalCost(ref additionalItemsComfort, 
                ref itemsTotalCost);
            gameplayManager.WallFurnitureItemsManager.GetItemsComfortCoefficientAndTotalCost(ref additionalItemsComfort,
                ref itemsTotalCost);
            gameplayManager.CeilingItemsManager.GetItemsComfortCoefficientAndTotalCost(ref additionalItemsComfort,
                ref itemsTotalCost);
            gameplayManager.SurfacePlacingItemsManager.GetItemsComfortCoefficientAndTotalCost(ref additionalItemsComfort,
                ref itemsTotalCost);
            gameplayManager.InteriorPlacerItemsManager.GetItemsComfortCoefficientAndTotalCost(ref additionalItemsComfort,
                ref itemsTotalCost);
            
            foreach (var room in houseRooms)
            {
                currentHouseDirtCount += room.GetDirtySpotsCountInThisRoom();
                currentHouseGarbageCount += room.GetGarbageCountInThisRoom();

                currentHouseComfort += room.GetSurfaceItemsComfort();
            }

            // Surface-item comfort is averaged over the rooms, while comfort from the item
            // managers is added as a plain sum.
            currentHouseComfort /= houseRooms.Count;
            
            float dirtAndGarbageCoefficient = RealtyHouseInfoData.GetDirtAndGarbageCoefficient(
                currentHouseDirtCount, 
                currentHouseGarbageCount);

            // Example: a coefficient of 0.3, an average room comfort of 10 and item comfort of 5
            // give 0.3 × -100 + 10 + 5 = -15. That value is then clamped to the template's comfort
            // range.
            float comfortCoefficient = dirtAndGarbageCoefficient * MaxDirtDiscomfort + 
                                       currentHouseComfort + 
                                       additionalItemsComfort;
            
            comfortCoefficient = Mathf.Clamp(comfortCoefficient, 
                _realtyHouseTemplate.MinComfortCoefficient,
                _realtyHouseTemplate.MaxComfortCoefficient);
            
            // Maps the clamped comfort onto 0..1 when MinComfortCoefficient is at most 0 and
            // MaxComfortCoefficient is at least 0. Example: a range of -50..50 with comfort -15
            // gives (50 - 15) / 100 = 0.35.
            float offsetCoefficient =
                (Mathf.Abs(_realtyHouseTemplate.MinComfortCoefficient) + comfortCoefficient) /
                (Mathf.Abs(_realtyHouseTemplate.MinComfortCoefficient) + 
                 Mathf.Abs(_realtyHouseTemplate.MaxComfortCoefficient));

            // Mathf.Lerp clamps its factor to 0..1. With a price range of 1000..3000 and an offset
            // of 0.35, the price is 1700.
            float currentHousePrice = Mathf.Lerp(
                _realtyHouseTemplate.PriceRange.Min, 
                _realtyHouseTemplate.PriceRange.Max,
                offsetCoefficient);

            // Rounds up and then adds the summed item cost, e.g. 1700 + 250 = 1950, so placed
            // items can push the price above the template range.
            RealtyHouseInfoData.CurrentCost = Mathf.CeilToInt(currentHousePrice) + itemsTotalCost;
        }
    }

    /// <summary>
    /// Per-house state kept between visits. IsNewHouse tells UpdateDataFromLevel whether to record
    /// a new dirt and garbage baseline.
    /// </summary>
    public class RealtyHouseInfoData
    {
        public bool IsNewHouse;
        public int CurrentCost;
        public int StartDirtCount;
        public int StartGarbageCount;

        private IEvaluator _evaluator;
        /// <summary>
        /// Kept so that GetSaveModel fills and returns the same save model object on every call.
        /// </summary>
        private RealtyHouseInfoDataSaveModel _saveModel;

        public RealtyHouseInfoData(){}
        
        public RealtyHouseInfoData(RealtyHouseInfoDataSaveModel saveModel)
        {
            _saveModel = saveModel;

            StartDirtCount = _saveModel.StartDirtCount;
            StartGarbageCount = _saveModel.StartGarbageCount;

            CurrentCost = _saveModel.CurrentCost;

            IsNewHouse = _saveModel.NewHouse;
        }

        public RealtyHouseInfoDataSaveModel GetSaveModel()
        {
            // A house built from a template has no save model until its first save creates one.
            if (_saveModel == null)
            {
                _saveModel = new RealtyHouseInfoDataSaveModel();
            }
            
            _saveModel.StartDirtCount = StartDirtCount;
            _saveModel.StartGarbageCount = StartGarbageCount;
            
            _saveModel.CurrentCost = CurrentCost;

            _saveModel.NewHouse = IsNewHouse;

            return _saveModel;
        }

        /// <summary>
        /// Share of dirt and garbage still left relative to the start, clamped to 0..1 and passed
        /// through a sigmoid. When both start counts are zero, no dirt left counts as 0 and any
        /// dirt left counts as 1.
        /// </summary>
        public float GetDirtAndGarbageCoefficient(int currentDirtCount, int currentGarbageCount)
        {
            if (_evaluator == null)
            {
                // Created on first use and reused for every later call.
                _evaluator = new SigmoidEvaluator(Vector2.zero, 
                    Vector2.one, -0.599f);
            }

            if (StartDirtCount + StartGarbageCount == 0)
            {
                return _evaluator.Evaluate(currentDirtCount + currentGarbageCount > 0 ? 1f : 0f);
            }

            // Example: a baseline of 12 dirt and 8 garbage with 5 left passes 5 / 20 = 0.25.
            // Having more left than at the start clamps to 1.
            return _evaluator.Evaluate(
                Mathf.Clamp01(Convert.ToSingle(currentDirtCount + currentGarbageCount) / 
                              (StartDirtCount + StartGarbageCount)));
        }

        public void ResetData(RealtyHouseTemplate realtyHouseTemplate)
        {
            // The start counts are left unchanged here, but the next level update overwrites them
            // because IsNewHouse is set.
            CurrentCost = realtyHouseTemplate.PriceRange.Min;
            IsNewHouse = true;
        }
    }
    
    /// <summary>
    /// JSON form of RealtyHouseInfoData, using the keys new_house, current_cost, start_dirt_count
    /// and start_garbage_count in both directions.
    /// </summary>
    public class RealtyHouseInfoDataSaveModel
    {
        public bool NewHouse;
        public int CurrentCost;
        public int StartDirtCount;
        public int StartGarbageCount;
        
        public RealtyHouseInfoDataSaveModel(){}

        public RealtyHouseInfoDataSaveModel(JSONObject saveJson)
        {
            // Fields missing from the JSON take the fallback arguments passed here, false and 0.
            NewHouse = MyJsonHelper.GetBoolField(saveJson, "new_house", false);

            CurrentCost = MyJsonHelper.GetIntField(saveJson, "current_cost", 0);
            StartDirtCount = MyJsonHelper.GetIntField(saveJson, "start_dirt_count", 0);
            StartGarbageCount = MyJsonHelper.GetIntField(saveJson, "start_garbage_count", 0);
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject result = new JSONObject();
            
            result.AddField("new_house", NewHouse);
            
            result.AddField("current_cost", CurrentCost);
            result.AddField("start_dirt_count", StartDirtCount);
            result.AddField("start_garbage_count", StartGarbageCount);

            return result;
        }
    }
}
