namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.LevelAmbienceManagement.SkyManagement.WeatherManagement
{
    /// <summary>
    /// Five statuses numbered 0 to 4, with None at 0 as the default.
    /// </summary>
    public enum WeatherStatus
    {
        None,
        Starting,
        InProgress,
        Finishing,
        Stopped
    }
}
