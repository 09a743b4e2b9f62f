// Stand-in for Unity's UnityEngine.SocialPlatforms namespace (engine not available here): the game imports it; the local user, who is not signed in.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }
}
