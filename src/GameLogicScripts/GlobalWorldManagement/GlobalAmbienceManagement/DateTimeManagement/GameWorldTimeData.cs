/*
 * Parses the world calendar configuration from JSON. It reads the year length, builds one
 * MonthData per entry of the months object, and reads the start cycle time, start day and cycle
 * length that GameTimeController uses.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;

namespace GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.DateTimeManagement
{
    public class GameWorldTimeData
    {
        public List<MonthData> MonthsData { get; private set; }
        public int DaysInYear { get; private set; }
        public float StartGameCycleTime { get; private set; }
        public float CommonGameCycleTime { get; private set; }
        public int StartGameDay { get; private set; }
        
        public GameWorldTimeData(JSONObject json)
        {
            DaysInYear = MyJsonHelper.GetIntField(json, "days_in_year");
            MonthsData = new List<MonthData>();
            // Only the values of the months object are used; their keys are ignored and list order
            // follows the dictionary's enumeration.
            var monthsJson = MyJsonHelper.GetDictStringObject(json, "months");
            foreach (var monthJson in monthsJson.Values)
            {
                MonthData data = new MonthData(monthJson);
                MonthsData.Add(data);
            }

            // 500, 118 and 1200 are passed as fallbacks for these three fields, while days_in_year
            // has no fallback argument. With a cycle of 1200, one game day spans 1200 units of the
            // delta passed to ManualUpdate.
            StartGameCycleTime = MyJsonHelper.GetFloatField(json, "start_game_cycle_time", 500);
            StartGameDay = MyJsonHelper.GetIntField(json, "StartGameDay", 118);
            CommonGameCycleTime = MyJsonHelper.GetFloatField(json, "common_game_cycle_time", 1200);
        }
    }
}
