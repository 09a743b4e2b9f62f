/*
 * Stores one string identifier as a public component field; the component is marked to run in edit
 * mode.
 */
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects
{
    [ExecuteInEditMode]
    public class UniqueIdComponent : MonoBehaviour
    {
        #region Public members

        public string UniqueId;

        #endregion
    }
}
