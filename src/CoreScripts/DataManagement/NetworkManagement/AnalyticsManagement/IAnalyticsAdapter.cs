/*
 * Contract for an analytics backend with a bool-returning preparation step, session start, screen
 * logging, and event logging whose value defaults to 1.
 */
namespace CoreScripts.DataManagement.NetworkManagement.AnalyticsManagement
{
    public interface IAnalyticsAdapter
    {
        bool PrepareAnalyticsSystem();
        void StartSession();
        void LogScreen(string screen);
        void LogEvent(string eventCategory, string eventAction, string eventLabel, long value = 1);
    }
}
