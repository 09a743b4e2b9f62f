namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects
{
    /// <summary>
    /// Exposes a read-only integer Price and a Sell call that returns a bool.
    /// </summary>
    public interface ISaleObject
    {
        int Price { get; }
        bool Sell();
    }
}
