namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive
{
    /// <summary>
    /// States of a placed item as its InteractiveType reports them: Move (1, nothing else can
    /// interact while it moves) and Government (2, the empty hands can take hold of it), the same
    /// numbers the other placed items report.
    /// </summary>
    public enum InteractiveObjectType
    {
        Move = 1,
        Government = 2
    }
}
