/*
 * Shows or hides a grass hierarchy by toggling the active state of a root object assigned in the
 * inspector.
 */
using UnityEngine;

namespace GameLogicScripts.GameVisualManagement.LodSystem
{
    public class GrassController : MonoBehaviour
    {
        [SerializeField]
        private GameObject _rootGameObject;
        
        public void EnableGrass(bool needEnable)
        {
            _rootGameObject.SetActive(needEnable);
        }
    }
}
