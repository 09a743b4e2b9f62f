/*
 * Single-member contract through which a list item returns its Transform.
 */
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerLocationManagement.WorkManagement.WorkUi
{
    public interface ISwappingListItem
    {
        Transform GetTransform();
    }
}
