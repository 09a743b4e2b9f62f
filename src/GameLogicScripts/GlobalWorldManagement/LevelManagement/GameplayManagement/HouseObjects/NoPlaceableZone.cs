/*
 * A marker component with no fields or behaviour.
 */
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public class NoPlaceableZone : MonoBehaviour
    {
    }
}
