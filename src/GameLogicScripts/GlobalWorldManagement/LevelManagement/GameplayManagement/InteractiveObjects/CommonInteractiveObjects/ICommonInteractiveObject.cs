namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.CommonInteractiveObjects
{
    /// <summary>
    /// Single-method contract in which Use takes no arguments and returns nothing.
    /// </summary>
    public interface ICommonInteractiveObject
    {
        void Use();
    }
}
