namespace CoreScripts.DisplayManagement
{
    /// <summary>
    /// Prefab names of panels opened with DisplayManager.ShowPanelView; each must be a key of the
    /// "prefabs" object in the Paths reference.
    /// </summary>
    public static class PanelsNames
    {
        public const string InfoLogTextPanel = "InfoLogTextPanel";
        public const string PlayerControlsPanel = "PlayerControlsPanel";
    }
}
