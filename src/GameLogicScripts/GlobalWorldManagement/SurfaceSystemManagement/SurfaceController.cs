using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.SurfaceSystemManagement
{
    /// <summary>
    /// A surface known by its id; a dirt spot under it saves that id (DirtySpotInteractive.Initialize(prefabName, roomId)).
    /// </summary>
    public class SurfaceController : MonoBehaviour
    {
        public string SurfaceId;
    }
}
