namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement
{
	using UnityEngine;

	using GlobalWorldObjectsViews.PlayerView;
	using InteractiveObjects.FurnitureItems;
	using InteractiveObjects.WallFurnitureItems;
	using InteractiveObjects.CeilingItems;
	using InteractiveObjects.InteriorPlacerItems;
	using InteractiveObjects.SurfacePlacingItems;
	using HouseObjects;
	using EnvironmentManagement;

	using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;

	/// <summary>
	/// Gameplay manager.
	/// </summary>
	public class GameplayManager
	{
		#region Properties

		/// <summary>
		/// Gets the player.
		/// </summary>
		/// <value>The player.</value>
		public PlayerViewController Player{ get; private set; }

		/// <summary>
		/// Gets the furniture items manager.
		/// </summary>
		/// <value>The furniture items manager.</value>
		public FurnitureItemsManager FurnitureItemsManager{ get; private set; }

		/// <summary>
		/// Gets the furniture on wall items manager.
		/// </summary>
		/// <value>The furniture on wall items manager.</value>
		public WallFurnitureItemsManager WallFurnitureItemsManager{ get; private set; }

		/// <summary>
		/// Gets the furniture on ceiling items manager.
		/// </summary>
		/// <value>The furniture on ceiling items managerr.</value>
		public CeilingItemsManager CeilingItemsManager{ get; private set; }

		/// <summary>
		/// Gets the interior placer items manager.
		/// </summary>
		/// <value>The interior placer items manager.</value>
		public InteriorPlacerItemsManager InteriorPlacerItemsManager{ get; private set; }

		/// <summary>
		/// Gets the surface placing items manager.
		/// </summary>
		/// <value>The surface placing items manager.</value>
		public SurfacePlacingItemsManager SurfacePlacingItemsManager{ get; private set; }

		/// <summary>
		/// Home manager
		/// </summary>
		public HouseManager HouseManager { get; private set; }

		/// <summary>
		/// Environment manager
		/// </summary>
		public EnvironmentManager EnvironmentManager { get; private set; }

		#endregion
	
		/// <summary>
		/// Initializes the gameplay manager.
		/// </summary>
		public void Initialize()
		{
			// The player view is created before the item managers.
			InstantiatePlayerView();
			InitializeManagers();
		}


		private void InstantiatePlayerView()
		{
			var playerGameObject = AssetResourcesManager.InstantiateFromReference("Player", null, false);
			Player = playerGameObject.GetComponent<PlayerViewController>();
		
			// Uses GlobalWorldController.Instance, so the world controller must be initialized
			// before this manager.
			Player.Initialize(GlobalWorldController.Instance.EntityManager.PlayerController);
		}

		private void InitializeManagers()
		{
			var furnitureItemsManagerObject = AssetResourcesManager.CreateEmptyGameObject("FurnitureItemsManager");
			FurnitureItemsManager = furnitureItemsManagerObject.AddComponent<FurnitureItemsManager>();
			FurnitureItemsManager.Initialize();

			var wallFurnitureItemsManagerObject = AssetResourcesManager.CreateEmptyGameObject("WallFurnitureItemsManager");
			WallFurnitureItemsManager = wallFurnitureItemsManagerObject.AddComponent<WallFurnitureItemsManager>();
			WallFurnitureItemsManager.Initialize();

			var ceilingItemsManagerObject = AssetResourcesManager.CreateEmptyGameObject("CeilingItemsManager");
			CeilingItemsManager = ceilingItemsManagerObject.AddComponent<CeilingItemsManager>();
			CeilingItemsManager.Initialize();

			var interiorPlacerItemsManagerObject = AssetResourcesManager.CreateEmptyGameObject("InteriorPlacerItemsManager");
			InteriorPlacerItemsManager = interiorPlacerItemsManagerObject.AddComponent<InteriorPlacerItemsManager>();
			InteriorPlacerItemsManager.Initialize();

			var surfacePlacingItemsManagerObject = AssetResourcesManager.CreateEmptyGameObject("SurfacePlacingItemsManager");
			SurfacePlacingItemsManager = surfacePlacingItemsManagerObject.AddComponent<SurfacePlacingItemsManager>();
			SurfacePlacingItemsManager.Initialize();

			var houseManagerObject = AssetResourcesManager.CreateEmptyGameObject("HouseManager");
			HouseManager = houseManagerObject.AddComponent<HouseManager>();
			HouseManager.Initialize();

			var environmentManagerObject = AssetResourcesManager.CreateEmptyGameObject("EnvironmentManager");
			EnvironmentManager = environmentManagerObject.AddComponent<EnvironmentManager>();
			EnvironmentManager.Initialize();
		}
		
		/// <summary>
		/// Loads all managers in Gameplay-Scene from save data.
		/// </summary>
		public void RestoreFromSaveData()
		{
			// Restore order is fixed here: interior placers, then house, ceiling, furniture, wall
			// and surface items. Every manager must already exist from Initialize.
			InteriorPlacerItemsManager.RestoreFromSaveData();

			HouseManager.RestoreFromSaveData();
			CeilingItemsManager.RestoreFromSaveData();
			FurnitureItemsManager.RestoreFromSaveData();
			WallFurnitureItemsManager.RestoreFromSaveData();
			SurfacePlacingItemsManager.RestoreFromSaveData();
		}

		/// <summary>
		/// Manual update for gameplay manager
		/// </summary>
		/// <param name="deltaTime">Delta time</param>
		public void ManualUpdate(float deltaTime)
		{
			// Only the environment receives per-frame updates here.
			EnvironmentManager.ManualUpdate(deltaTime);
		}

		/// <summary>
		/// All object destroy method
		/// </summary>
		public void ManualDestroy()
		{
			// Each reference is cleared after its ManualDestroy, so calling this again throws.
			Player.ManualDestroy();
			Player = null;

			FurnitureItemsManager.ManualDestroy();
			FurnitureItemsManager = null;

			WallFurnitureItemsManager.ManualDestroy();
			WallFurnitureItemsManager = null;

			InteriorPlacerItemsManager.ManualDestroy();
			InteriorPlacerItemsManager = null;

			CeilingItemsManager.ManualDestroy();
			CeilingItemsManager = null;

			SurfacePlacingItemsManager.ManualDestroy();
			SurfacePlacingItemsManager = null;

			HouseManager.ManualDestroy();
			HouseManager = null;

			EnvironmentManager.ManualDestroy();
			EnvironmentManager = null;
		}
	}
}
