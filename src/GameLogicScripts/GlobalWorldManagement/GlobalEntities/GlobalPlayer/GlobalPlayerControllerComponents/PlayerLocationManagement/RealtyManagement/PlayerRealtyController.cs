/*
 * Builds and saves the player's set of realty houses. The constructor loads every house template
 * from the houses-data reference into the static HousesData map, keyed by each template's first
 * name, and adds the component to the common save list. RestoreFromSaveData then builds one
 * RealtyHouseController per template, taking saved state wherever the save holds a house of that
 * name; when nothing was saved it falls back to InitializeDefaults. The current house chosen there
 * is what IsPlayerInside compares against. GetSaveData writes every house plus the current house's
 * name back as JSON.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DataManagement.SaveLoadManagement;
using CoreScripts.DataManagement.SaveLoadManagement.SaveSystem;
using GameLogicScripts.GameDataManagement.TemplateSystem;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.RealtyManagement
{
    public class PlayerRealtyController : ISavingCommonGameComponent
    {
        /// <summary>
        /// Static map of house templates keyed by Names[0], filled by each constructor call. Every
        /// house list built here follows its enumeration order, so _allHouses[0] is its first
        /// entry.
        /// </summary>
        public static Dictionary<string, RealtyHouseTemplate> HousesData = new Dictionary<string, RealtyHouseTemplate>();

        /// <summary>
        /// Read by the save system through IsDirty. It is set here by InitializeDefaults and by a
        /// house after a successful purchase.
        /// </summary>
        private bool _isDirty;
        private PlayerCurrentLocationManager _locationManager;
        /// <summary>
        /// The house the player counts as inside. Both restore paths set it whenever at least one
        /// template exists, and GetSaveData writes an empty name when it is null.
        /// </summary>
        private RealtyHouseController _currentPlayerRealtyHouse;
        private readonly List<RealtyHouseController> _allHouses = new List<RealtyHouseController>();
        
        public PlayerRealtyController(PlayerCurrentLocationManager locationManager)
        {
            _locationManager = locationManager;
            
            // Templates must be loaded before RestoreFromSaveData runs, since both restore paths
            // iterate HousesData.
            InitHousesData();
            
            SaveLoadManager.Instance.CommonComponentSaver.AddComponentToSaveList(this);
        }

        private void InitHousesData()
        {
            JSONObject housesData = new JSONObject(ReferencesManager.Instance.GetReference(ReferencesNames.HousesData));
            Dictionary<string, JSONObject> housesDict = MyJsonHelper.ConvertToDictStringObject(housesData);

            foreach (var jsonObject in housesDict)
            {
                RealtyHouseTemplate realtyHouseTemplate = new RealtyHouseTemplate(jsonObject.Value);
                // Uses assignment by key rather than Add, so a repeated first name keeps the last
                // template and a second construction overwrites entries instead of throwing.
                HousesData[realtyHouseTemplate.Names[0]] = realtyHouseTemplate;
            }
        }
        
        public void InitializeDefaults()
        {
            foreach (var houseTemplate in HousesData.Values)
            {
                _allHouses.Add(new RealtyHouseController(houseTemplate, this));
            }

            // A fresh state starts in the first house built; this index throws if HousesData is
            // empty.
            _currentPlayerRealtyHouse = _allHouses[0];
            
            // Marks the new defaults for writing, because nothing has been saved for them yet.
            SetDirty(true);
        }

        public void RestoreFromSaveData()
        {
            // An empty or missing save string makes TryRestoreFromModel return false, and the
            // defaults are built instead.
            if (!TryRestoreFromModel())
            {
                InitializeDefaults();
            }
        }

        private bool TryRestoreFromModel()
        {
            string saved = SaveLoadManager.Instance.CommonComponentSaver.GetCommonComponent(this);

            if (!string.IsNullOrEmpty(saved))
            {
                JSONObject json = new JSONObject(saved);

                var model = new PlayerRealtySaveModel(json);
                
                // Saved houses indexed by template name; a repeated name keeps the last one.
                Dictionary<string, HouseSaveModel> housesSaveModels = new Dictionary<string, HouseSaveModel>();

                foreach (var houseSaveModel in model.HousesSaveModels)
                {
                    housesSaveModels[houseSaveModel.RealtyHouseData.Names[0]] = houseSaveModel;
                }
                
                // Iterates templates, not saved entries, so a saved house whose name has no
                // template is dropped and a template with no saved entry gets a fresh controller.
                // Example: templates A and B with a save holding B and C give A fresh and B
                // restored.
                foreach (var houseData in HousesData)
                {
                    if (housesSaveModels.ContainsKey(houseData.Key))
                    {
                        _allHouses.Add(new RealtyHouseController(housesSaveModels[houseData.Key], this));
                    }
                    else
                    {
                        _allHouses.Add(new RealtyHouseController(houseData.Value, this));
                    }
                }

                // Picks the house named by last_visited_house. If none matches, including an empty
                // or null name, the first house becomes current.
                foreach (var houseController in _allHouses)
                {
                    if (houseController.GetTemplate().Names[0] == model.LastVisitedHouse)
                    {
                        _currentPlayerRealtyHouse = houseController;
                        return true;
                    }
                }
                
                _currentPlayerRealtyHouse = _allHouses[0];
                
                return true;
            }

            return false;
        }
        
        public void ManualDestroy()
        {
            SaveLoadManager.Instance.CommonComponentSaver.RemoveComponentFromSaveList(this);
        }
        
        public string GetComponentName()
        {
            return "realty_controller";
        }

        /// <summary>
        /// Serializes every house in list order, and the current house recalculates its cost while
        /// building its save model.
        /// </summary>
        public string GetSaveData()
        {
            var saveModel = new PlayerRealtySaveModel();

            foreach (var houseController in _allHouses)
            {
                saveModel.HousesSaveModels.Add(houseController.GetSaveModel());
            }

            if (_currentPlayerRealtyHouse != null)
            {
                saveModel.LastVisitedHouse = _currentPlayerRealtyHouse.GetTemplate().Names[0];
            }
            else
            {
                saveModel.LastVisitedHouse = string.Empty;
            }

            return saveModel.GetSerializedJson().ToString();
        }

        public bool IsDirty()
        {
            return _isDirty;
        }

        public void SetDirty(bool isDirty)
        {
            _isDirty = isDirty;
        }

        public List<RealtyHouseController> GetAllHouses()
        {
            return _allHouses;
        }

        public void GoToHouse(RealtyHouseController realtyHouseController)
        {
            _locationManager.GoToRealtyLocation(realtyHouseController);
        }

        public RealtyHouseController GetCurrentPlayerHouse()
        {
            return _currentPlayerRealtyHouse;
        }

        public void SetCurrentPlayerHouse(RealtyHouseController houseController)
        {
            _currentPlayerRealtyHouse = houseController;
        }
        
        public bool IsPlayerInside(RealtyHouseController realtyHouseController)
        {
            return _currentPlayerRealtyHouse == realtyHouseController;
        }

        public void UpdateHouseDataFromLevel()
        {
            HouseManager houseManager = LevelManager.Instance.GameplayManager.HouseManager;

            if (_currentPlayerRealtyHouse != null)
            {
                _currentPlayerRealtyHouse.UpdateDataFromLevel(houseManager.GetAllRooms());
            }
        }
    }
}
