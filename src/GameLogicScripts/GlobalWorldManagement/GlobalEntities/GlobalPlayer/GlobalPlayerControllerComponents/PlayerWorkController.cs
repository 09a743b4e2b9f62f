/*
 * Tracks the work locations the player can go to, and which one, if any, the player is at now. The
 * constructor loads location templates from the locations entry of the work-quests reference into
 * the static WorkLocationsTemplates map, keyed by first name, and adds the component to the save
 * list. RestoreFromSaveData builds one WorkLocationController per template and keeps the current
 * location named in the save. When nothing was saved it builds plain controllers instead. The save
 * stores only each location's template name and the current location's name, so it can be read
 * back only after the templates are loaded.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DataManagement.SaveLoadManagement;
using CoreScripts.DataManagement.SaveLoadManagement.SaveSystem;
using GameLogicScripts.GameDataManagement.TemplateSystem;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents
    .PlayerLocationManagement.WorkManagement
{
    public class PlayerWorkController : ISavingCommonGameComponent
    {
        /// <summary>
        /// Filled by every constructor call. PlayerWorkLocationSaveModel looks saved names up here
        /// when a save is read.
        /// </summary>
        public static Dictionary<string, WorkLocationTemplate> WorkLocationsTemplates = 
            new Dictionary<string, WorkLocationTemplate>();

        private bool _isDirty;
        /// <summary>
        /// Null means the player is not at work, which is exactly what IsOnWorkNow checks.
        /// </summary>
        private WorkLocationController _currentWorkLocation;
        private PlayerCurrentLocationManager _locationManager;
        private List<WorkLocationController> _allWorkLocations = new List<WorkLocationController>();

        public PlayerWorkController(PlayerCurrentLocationManager locationManager)
        {
            _locationManager = locationManager;
            
            InitWorkLocationsTemplates();
            
            SaveLoadManager.Instance.CommonComponentSaver.AddComponentToSaveList(this);
        }
        
        private void InitWorkLocationsTemplates()
        {
            JSONObject housesData = new JSONObject(ReferencesManager.Instance.GetReference(ReferencesNames.WorkQuestsData));
            Dictionary<string, JSONObject> housesDict = MyJsonHelper.ConvertToDictStringObject(housesData, "locations");

            foreach (var jsonObject in housesDict)
            {
                WorkLocationTemplate realtyHouseTemplate = new WorkLocationTemplate(jsonObject.Value);
                // Keyed assignment, so a repeated first name keeps the last template.
                WorkLocationsTemplates[realtyHouseTemplate.Names[0]] = realtyHouseTemplate;
            }
        }

        public void InitializeDefaults()
        {
            // No current location is set and the dirty flag is left as it is, so the player starts
            // off work.
            foreach (var workLocationTemplate in WorkLocationsTemplates.Values)
            {
                _allWorkLocations.Add(new WorkLocationController(workLocationTemplate, this));
            }
        }
        
        public void RestoreFromSaveData()
        {
            if (!TryRestoreFromModel())
            {
                InitializeDefaults();
            }
        }

        public bool IsOnWorkNow()
        {
            return _currentWorkLocation != null;
        }

        public WorkLocationController GetCurrentWorkLocation()
        {
            return _currentWorkLocation;
        }
        
        public void SetCurrentWorkLocation(WorkLocationController workLocation)
        {
            _currentWorkLocation = workLocation;
        }
        
        private bool TryRestoreFromModel()
        {
            string saved = SaveLoadManager.Instance.CommonComponentSaver.GetCommonComponent(this);

            if (!string.IsNullOrEmpty(saved))
            {
                JSONObject json = new JSONObject(saved);

                var model = new PlayerWorkSaveModel(json);

                Dictionary<string, PlayerWorkLocationSaveModel> savedWorkLocations = 
                    new Dictionary<string, PlayerWorkLocationSaveModel>();

                foreach (var workLocationModel in model.WorkLocationsSaveModels)
                {
                    savedWorkLocations[workLocationModel.WorkLocationData.Names[0]] = workLocationModel;
                }

                // A saved entry holds only the template looked up by the same name, so both
                // branches give the controller the same template reference. Templates with no
                // saved entry still get a controller.
                foreach (var workLocationTemplate in WorkLocationsTemplates)
                {
                    if (savedWorkLocations.ContainsKey(workLocationTemplate.Key))
                    {
                        _allWorkLocations.Add(new WorkLocationController(savedWorkLocations[workLocationTemplate.Key], 
                            this));
                    }
                    else
                    {
                        _allWorkLocations.Add(new WorkLocationController(workLocationTemplate.Value, this));
                    }
                }

                // An empty or null name, or one that matches no location, leaves the player off
                // work; unlike the realty restore, there is no fallback to a first entry.
                if (!string.IsNullOrEmpty(model.CurrentWorkLocation))
                {
                    foreach (var workLocationController in _allWorkLocations)
                    {
                        if (workLocationController.GetTemplate().Names[0] == model.CurrentWorkLocation)
                        {
                            SetCurrentWorkLocation(workLocationController);
                            return true;
                        }
                    }
                }
                
                return true;
            }

            return false;
        }
        
        public List<WorkLocationController> GetAllWorkLocations()
        {
            return _allWorkLocations;
        }
        
        public string GetComponentName()
        {
            return "work_controller";
        }

        public string GetSaveData()
        {
            PlayerWorkSaveModel playerWorkSaveModel = new PlayerWorkSaveModel();

            foreach (var workController in _allWorkLocations)
            {
                playerWorkSaveModel.WorkLocationsSaveModels.Add(workController.GetSaveModel());
            }

            // An empty string when off work, which restore reads back as no current location.
            playerWorkSaveModel.CurrentWorkLocation = _currentWorkLocation != null
                ? _currentWorkLocation.GetTemplate().Names[0]
                : string.Empty;

            return playerWorkSaveModel.GetSerializedJson().ToString();
        }

        public bool IsDirty()
        {
            return _isDirty;
        }

        public void SetDirty(bool isDirty)
        {
            _isDirty = isDirty;
        }

        public void ManualDestroy()
        {
            SaveLoadManager.Instance.CommonComponentSaver.RemoveComponentFromSaveList(this);
        }

        public void GoToWorkLocation(WorkLocationController workLocationController)
        {
            _locationManager.GoToWorkLocation(workLocationController);
        }
    }

    /// <summary>
    /// Save form of one work location: only its template's first name.
    /// </summary>
    public class PlayerWorkLocationSaveModel
    {
        public WorkLocationTemplate WorkLocationData;

        public PlayerWorkLocationSaveModel(JSONObject saveJson)
        {
            string workLocationName = MyJsonHelper.GetStringField(saveJson, "work_location_template_name", string.Empty);

            // The name must already be a key in WorkLocationsTemplates. The dictionary indexer
            // throws KeyNotFoundException for an unknown or empty name, which also stops the whole
            // PlayerWorkSaveModel from being read.
            WorkLocationData = PlayerWorkController.WorkLocationsTemplates[workLocationName];
        }

        public PlayerWorkLocationSaveModel(){}
        
        public JSONObject GetSerializedJson()
        {
            JSONObject json = new JSONObject();

            json.AddField("work_location_template_name", WorkLocationData.Names[0]); 

            return json;
        }
    }
    
    /// <summary>
    /// Save payload for PlayerWorkController under the keys work_locations and
    /// current_work_location. Entries are read in array order.
    /// </summary>
    public class PlayerWorkSaveModel
    {
        public List<PlayerWorkLocationSaveModel> WorkLocationsSaveModels { get; set; }
        public string CurrentWorkLocation { get; set; }
        
        public PlayerWorkSaveModel()
        {
            WorkLocationsSaveModels = new List<PlayerWorkLocationSaveModel>();
        }

        public PlayerWorkSaveModel(JSONObject json)
        {
            WorkLocationsSaveModels = new List<PlayerWorkLocationSaveModel>();
            
            if (json.HasField("work_locations"))
            {
                var workLocationsArray = json["work_locations"].list;
                
                foreach (var jsonHouse in workLocationsArray)
                {
                    PlayerWorkLocationSaveModel workLocationSaveModel = new PlayerWorkLocationSaveModel(jsonHouse);

                    WorkLocationsSaveModels.Add(workLocationSaveModel);
                }
            }
            
            if (json.HasField("current_work_location"))
            {
                // Without this field CurrentWorkLocation stays null, and restore treats it like an
                // empty name.
                CurrentWorkLocation = json["current_work_location"].str;
            }
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject json = new JSONObject();
            
            JSONObject jsonWorkLocationsData = new JSONObject(JSONObject.Type.ARRAY);

            foreach (var houseSaveModel in WorkLocationsSaveModels)
            {
                jsonWorkLocationsData.Add(houseSaveModel.GetSerializedJson());
            }
            
            json.AddField("work_locations", jsonWorkLocationsData);
            
            json.AddField("current_work_location", CurrentWorkLocation);

            return json;
        }
    }
    
    public class WorkLocationController
    {
        private PlayerWorkController _workController;
        private WorkLocationTemplate _workLocationTemplate;
        
        public WorkLocationController(PlayerWorkLocationSaveModel saveModel, PlayerWorkController workController)
        {
            _workController = workController;
            _workLocationTemplate = saveModel.WorkLocationData;
        }

        public WorkLocationController(WorkLocationTemplate workLocationTemplate, PlayerWorkController workController)
        {
            _workController = workController;
            _workLocationTemplate = workLocationTemplate;
        }

        public void StartWork()
        {
            
        }

        public WorkLocationTemplate GetTemplate()
        {
            return _workLocationTemplate;
        }

        public PlayerWorkLocationSaveModel GetSaveModel()
        {
            PlayerWorkLocationSaveModel workLocationSaveModel = new PlayerWorkLocationSaveModel();
            workLocationSaveModel.WorkLocationData = _workLocationTemplate;
            return workLocationSaveModel;
        }

        public void GoToWorkLocation()
        {
            _workController.GoToWorkLocation(this);
        }

        public bool IsEnoughMoneyToEnter()
        {
            // The comparison is inclusive, so a total exactly equal to the requirement is enough.
            // It checks GetTotalMoneyAmount, not GetMoneyAmount.
            return HardCurrency.Instance.GetTotalMoneyAmount() >= _workLocationTemplate.MoneyRequirement;
        }

        public int GetMoneyRequirement()
        {
            return _workLocationTemplate.MoneyRequirement;
        }
    }
}
