/*
 * Empty component with no fields or logic; it can only mark a GameObject by its presence.
 */
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.SurfacePlacingItems
{
    public class OutsideSurfacePlacementZone : MonoBehaviour
    {
    }
}
