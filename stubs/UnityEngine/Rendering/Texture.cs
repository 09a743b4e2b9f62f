// Stand-in for Unity's UnityEngine.Texture (engine not available here): a named image asset with no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
