using System;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement
{
    /// <summary>
    /// Persisted clock state. It uses local time and the current culture's DateTime string format
    /// for both write and parse.
    /// </summary>
    public class GlobalAmbienceSaveModel
    {
        public float CurrentCycleTime;
        public int CurrentGameDay;
        public DateTime LogoutTs;

        public GlobalAmbienceSaveModel()
        {
        }

        public GlobalAmbienceSaveModel(JSONObject jsonObj)
        {
            CurrentCycleTime = MyJsonHelper.GetFloatField(jsonObj, "CurrentCycleTime", 450);
            CurrentGameDay = MyJsonHelper.GetIntField(jsonObj, "CurrentGameDay", 122);
            // A missing stamp defaults to now, which means zero offline time.
            LogoutTs = DateTime.Parse(MyJsonHelper.GetStringField(jsonObj, "LogoutTs", DateTime.Now.ToString()));
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject jsonObj = new JSONObject();
            jsonObj.AddField("CurrentCycleTime", CurrentCycleTime);
            jsonObj.AddField("CurrentGameDay", CurrentGameDay);
            jsonObj.AddField("LogoutTs", LogoutTs.ToString());
            return jsonObj;
        }
    }
}
