namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    /// <summary>
    /// Three-member enum in which Wall is 0, Ceiling is 1 and Floor is 2.
    /// </summary>
    public enum BuildingPart
    {
        Wall,
        Ceiling,
        Floor
    }
}
