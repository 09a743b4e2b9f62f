/*
 * Holds one calendar month read from JSON: its name, an inclusive day range, day and night
 * temperatures and a rain chance.
 */
namespace GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.DateTimeManagement
{
    public class MonthData
    {
        public string Name { get; private set; }
        public int StartDay { get; private set; }
        public int EndDay { get; private set; }
        public int DayTemp { get; private set; }
        public int NightTemp { get; private set; }
        public float RainChance { get; private set; }

        public MonthData(JSONObject inputJson)
        {
            Name = inputJson["name"].str;
            // Numbers are cast to int, which truncates toward zero: a start_day of 30.9 gives 30
            // and a day_temp of -2.5 gives -2.
            StartDay = (int)inputJson["start_day"].n;
            EndDay = (int)inputJson["end_day"].n;
            DayTemp = (int)inputJson["day_temp"].n;
            NightTemp = (int)inputJson["night_temp"].n;
            RainChance = inputJson["rain_chance"].n;
        }
    }
}
