/*
 * Shows the sale price of whatever the player aims the terminal at, and sells it on request. Every
 * 0.1 s a centre-screen raycast looks for an ISaleObject on the hit collider, or on the object
 * behind a BaseWorldInteractiveReference. SetSaleObject stores what it finds and writes the price
 * text. SaleObject sells the stored object and, outside work mode, credits its price to the
 * currency.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.SoundManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers
{
    public class SaleTerminalToolController : ToolBaseController
    {
        public TextMesh PriceTextMesh;
        /// <summary>
        /// Read once in OnInitialize. While true, the price reads 0$ and sales add no money.
        /// </summary>
        private bool _isWorkMode;
        private float _timer;
        private GameObject _lineOfSightGameObject;
        private ISaleObject _lineOfSightSaleObject;
        
        protected override void OnInitialize()
        {
            _isWorkMode = GlobalWorldController.Instance.EntityManager.PlayerController.CurrentLocationManager.PlayerWorkController.IsOnWorkNow();
        }
        
        protected override void OnManualUpdate(float delta)
        {
            _timer -= delta;
            if (_timer <= 0)
            {
                _timer = 0.1f;
                UpdateLineOfSightGameObject();
            }
        }

        /// <summary>
        /// Does nothing without a target. The price is read before Sell is called. If Sell returns
        /// true outside work mode, the price is added to the balance and written back with the
        /// amount as the second argument, so 100 plus 25 stores 125. The money sound then plays.
        /// </summary>
        public void SaleObject()
        {
            if (_lineOfSightSaleObject != null)
            {
                var price = _lineOfSightSaleObject.Price;
                if (_lineOfSightSaleObject.Sell() && !_isWorkMode)
                {
                    var money = HardCurrency.Instance.GetMoneyAmount();
                    money += price;
                    HardCurrency.Instance.WriteMoney(money, price);
                    SoundManager.Instance.PlayGameFxForced("money", 0, 1.0f, false);
                }
            }
        }
        
        private void SetSaleObject(GameObject go, ISaleObject saleObject)
        {
            _lineOfSightGameObject = go;
            _lineOfSightSaleObject = saleObject;
            
            // Shows "--" with no target, "0$" in work mode, and otherwise the price followed by $.
            var priceText = _lineOfSightSaleObject != null ? $"{(_isWorkMode ? 0 : _lineOfSightSaleObject.Price)}$" : "--";
            PriceTextMesh.text = priceText;
        }
        
        /// <summary>
        /// Skips the lookup while the same object stays hit. An ISaleObject on the collider wins.
        /// Otherwise the ReferenceObject of a BaseWorldInteractiveReference is searched, though the
        /// hit object itself is what gets stored. A miss, or a new object with no sale object,
        /// clears the target and shows "--".
        /// </summary>
        private void UpdateLineOfSightGameObject()
        {
            if (PlayerWorldInteractionController.RaycastInCenterCameraIgnorePlayer(out var hit) && hit.collider != null)
            {
                if (hit.collider.gameObject != _lineOfSightGameObject)
                {
                    var componentInChildren = hit.collider.GetComponent<ISaleObject>();
                    if (componentInChildren != null)
                    {
                        SetSaleObject(hit.collider.gameObject, componentInChildren);
                        return;
                    }
                    else
                    {
                        var referenceObject = hit.collider.GetComponent<BaseWorldInteractiveReference>();
                        if (referenceObject != null)
                        {
                            componentInChildren = referenceObject.ReferenceObject.GetComponent<ISaleObject>();
                            if (componentInChildren != null)
                            {
                                SetSaleObject(hit.collider.gameObject, componentInChildren);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    return;
                }
            }

            SetSaleObject(null, null);
        }
    }
}
