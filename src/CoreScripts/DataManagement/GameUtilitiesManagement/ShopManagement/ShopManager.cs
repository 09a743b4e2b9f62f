/*
 * Creates the shop services in a fixed order. HardCurrency comes first so its Instance exists for
 * the others. The purchases controller is found in the scene, or added on a new child object. The
 * item shop and the rewarded video player follow.
 */
using UnityEngine;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement
{
    public class ShopManager : MonoBehaviour
    {
        public InAppPurchasesController InAppPurchasesController { get; private set; }
        public RewardedVideoPlayer AdPlayer { get; private set; }
        public HardCurrency HardCurrency{ get; private set; }
        public ItemShopController ItemsShop { get; private set; }
        
        public void Initialize()
        {
            HardCurrency = new HardCurrency();
            FindOrAddInAppPurchasesController();
            InAppPurchasesController.Initialize();
            ItemsShop = new ItemShopController(this);
            // Requires a RewardedVideoPlayer in the scene, because Initialize is called on
            // whatever is found.
            AdPlayer = FindObjectOfType<RewardedVideoPlayer>();
            AdPlayer.Initialize();
        }

        private void FindOrAddInAppPurchasesController()
        {
            InAppPurchasesController = FindObjectOfType<InAppPurchasesController>();

            if (InAppPurchasesController == null)
            {
                var stubObj = AssetResourcesManager.CreateEmptyGameObject("ShopManagerScripts", gameObject.transform);
                InAppPurchasesController = stubObj.AddComponent<InAppPurchasesController>();
            }
        }
    }
}
