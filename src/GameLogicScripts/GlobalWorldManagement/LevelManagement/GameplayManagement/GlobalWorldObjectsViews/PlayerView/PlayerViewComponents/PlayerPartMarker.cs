/*
 * Tags a player object with the player body part it represents.
 */
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents
{
    public class PlayerPartMarker : MonoBehaviour
    {
        public PlayerPart PlayerPart;
    }
}
