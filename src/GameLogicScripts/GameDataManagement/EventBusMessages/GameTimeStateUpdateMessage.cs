using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using GameLogicScripts.GlobalWorldManagement.GlobalAmbienceManagement.DateTimeManagement;

namespace GameLogicScripts.GameDataManagement.EventBusMessages
{
    /// <summary>
    /// Sent when the time of day passes into a new phase; it carries the month, the new phase and
    /// the day number at that moment.
    /// </summary>
    public class GameTimeStateUpdateMessage: BaseEventBusMessage
    {
        public MonthData CurrentMonthData { get; private set; }
        public GameTimeController.DayState CurrentDayState { get; private set; }
        public int CurrentDay { get; private set; }

        public GameTimeStateUpdateMessage(MonthData monthData, GameTimeController.DayState dayState, int day)
        {
            MessageType = Topic.GameTimeStateUpdate;

            CurrentMonthData = monthData;

            CurrentDayState = dayState;

            CurrentDay = day;
        }
    }
}
