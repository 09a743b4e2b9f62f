/*
 * Carries the saved clock state (cycle time, game day and logout time) and converts it to and from
 * JSON under the same three keys.
 */
using System;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement
{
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
            // 450 and 122 are the fallbacks used when the saved fields are missing.
            CurrentCycleTime = MyJsonHelper.GetFloatField(jsonObj, "CurrentCycleTime", 450);
            CurrentGameDay = MyJsonHelper.GetIntField(jsonObj, "CurrentGameDay", 122);
            // A missing or unreadable stamp defaults to now, which means zero offline time.
            DateTime logoutTs;
            LogoutTs = DateTime.TryParse(MyJsonHelper.GetStringField(jsonObj, "LogoutTs", DateTime.Now.ToString()), out logoutTs) ? logoutTs : DateTime.Now;
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject jsonObj = new JSONObject();
            jsonObj.AddField("CurrentCycleTime", CurrentCycleTime);
            jsonObj.AddField("CurrentGameDay", CurrentGameDay);
            // The stamp is written with DateTime.ToString and read back with DateTime.TryParse,
            // both under the current culture, so a save must be read under a culture that parses
            // that format.
            jsonObj.AddField("LogoutTs", LogoutTs.ToString());
            return jsonObj;
        }
    }
}
