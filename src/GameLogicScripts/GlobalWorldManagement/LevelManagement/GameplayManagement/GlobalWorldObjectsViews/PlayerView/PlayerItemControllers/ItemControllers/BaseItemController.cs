/*
 * Base class for the controllers that drive the player's hands for each kind of item. Initialize
 * takes the hands, the pool and the player from LevelManager and creates the action state machine
 * before calling OnInitialize. Activate stores the held ItemHolder, shows the hands and calls
 * OnActivate. ManualUpdate ticks the state machine and then OnManualUpdatee, and Deactivate undoes
 * activation in reverse order. Subclasses override the protected hooks and build their states
 * around ActionFsm.
 */
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemHolderManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers.ActionFSM;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.ObjectPooling;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ItemControllers
{
    public class BaseItemController
    {
        /// <summary>
        /// The values are distinct powers of two, so they can be combined as bit flags; for
        /// example, EmptyHands | PdaHands is 2 + 256 = 258.
        /// </summary>
        public const int NotInteractive = 1;
        public const int EmptyHands = 2;
        public const int FurnitureHands = 4;
        public const int InteriorHands = 8;
        public const int MopHands = 16;
        public const int MoveFurnitureHands = 32;
        public const int PaintRollerSurfaceHands = 64;
        public const int PaintRollerBucketHands = 128;
        public const int PdaHands = 256;
        public const int PuttyKnifeSurfaceHands = 512;
        public const int PuttyKnifeBucketHands = 1024;
        public const int WallpapersHands = 2048;
        public const int TileHands = 4096;
        public const int VacuumCleanerHands = 8192;

        protected ItemControllerFsm ActionFsm;

        protected PlayerViewController PlayerView;

        protected HandsController HandsController;
        protected ItemHolder SelectedItem;
        protected ObjectPoolController PoolController;

        public void Initialize(HandsController handsController)
        {
            HandsController = handsController;
            PoolController = LevelManager.Instance.ObjectPoolController;
            PlayerView = LevelManager.Instance.GameplayManager.Player;
            // ActionFsm must exist before OnInitialize runs, because subclasses build their states
            // from it.
            ActionFsm = new ItemControllerFsm();

            // Set to ItemHolderNull here and again in Deactivate; this is the value held whenever
            // no item is active.
            SelectedItem = ItemHolder.ItemHolderNull;

            OnInitialize();
        }

        public void Activate(ItemHolder itemHolder)
        {
            // Set before OnActivate so that subclasses can read the item, for example to find its
            // template prefab.
            SelectedItem = itemHolder;
            HandsController.gameObject.SetActive(true);

            OnActivate();
        }

        /// <summary>
        /// The state machine first returns to its zero state, running the current state's Exit
        /// while the tool is still there; OnDeactivate then runs while SelectedItem still holds
        /// the item; subclasses use it to return their template to the pool.
        /// </summary>
        public void Deactivate()
        {
            ActionFsm.GoToZeroState();
            OnDeactivate();

            HandsController.gameObject.SetActive(false);
            SelectedItem = ItemHolder.ItemHolderNull;
        }

        public void ManualUpdate(float deltaTime)
        {
            // The state's Update runs before the subclass hook within the same tick.
            ActionFsm.ManualUpdate(deltaTime);
            OnManualUpdatee(deltaTime);
        }

        public bool IsSameItem(ItemHolder itemHolder)
        {
            // Compares references, so a different ItemHolder with identical contents still counts
            // as a different item.
            return ReferenceEquals(SelectedItem, itemHolder);
        }

        public void ReciveAnimationEvent(string data)
        {
            OnAnimationEvent(data);
        }

        #region OVERRIDE


        protected virtual void OnInitialize()
        {
            
        }

        protected virtual void OnManualUpdatee(float deltaTime)
        {
            
        }

        protected virtual void OnActivate()
        {
            
        }

        protected virtual void OnDeactivate()
        {
            
        }

        public virtual void OnAnimationEvent(string data)
        {
            
        }

        public virtual void ManualDestroy()
        {
            
        }

        #endregion
    }
}
