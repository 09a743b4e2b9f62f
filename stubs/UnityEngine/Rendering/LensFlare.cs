// Stand-in for Unity's UnityEngine.LensFlare (engine not available here): a flare component with its enabled state; draws nothing.
namespace UnityEngine
{
    public sealed class LensFlare : Behaviour
    {
    }
}
