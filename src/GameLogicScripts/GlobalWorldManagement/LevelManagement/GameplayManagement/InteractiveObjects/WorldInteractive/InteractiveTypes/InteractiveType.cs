using System;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive.InteractiveTypes
{
    /// <summary>
    /// Bits in a world object's InteractiveType that the hand tools test: Nearby (2) for objects
    /// the empty hands pick up, such as garbage, and Dirty (16) for spots the mop cleans. The values
    /// are BaseItemController.EmptyHands and MopHands.
    /// </summary>
    [Flags]
    public enum InteractiveType
    {
        Nearby = 2,
        Dirty = 16
    }
}
