// Stand-in for Unity's legacy UnityEngine.Animation component (engine not available here): remembers the clip asked to play; moves nothing.
namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        /// <summary>
        /// The name of the clip last started with Play, or null.
        /// </summary>
        public string PlayedClipName { get; private set; }

        public bool Play(string animation)
        {
            PlayedClipName = animation;
            return true;
        }
    }
}
