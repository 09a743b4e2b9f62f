// Stand-in for Firebase's Firebase.FirebaseApp and DependencyStatus (library not available here): the dependency check answers at once.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public sealed class FirebaseApp
    {
        /// <summary>
        /// The stand-in needs nothing installed, so the check is done at once and answers
        /// Available: analytics then record events locally (nothing is sent).
        /// </summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
