// Stand-in for Unity Ads' UnityEngine.Advertisements (library not available here): an ad service that never has an ad ready, unless a test's own call says so.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>The switch of the stand-in ad service, for tests only: nothing in the game or the host sets it.</summary>
    public static class StandInAds
    {
        /// <summary>When set, an ad is ready; showing it plays it to the end (Finished) and uses it up.</summary>
        public static bool AdReady;
    }

    public static class Advertisement
    {
        /// <summary>The service can be set up on this platform; it just never gets an ad.</summary>
        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
            Debug.Log("Advertisement: initialized for game id '" + gameId + "' (stand-in: no ads are served)");
        }

        public static bool IsReady()
        {
            return isInitialized && StandInAds.AdReady;
        }

        /// <summary>With no ad ready the callback hears Failed at once.</summary>
        public static void Show(ShowOptions options)
        {
            ShowResult result = ShowResult.Failed;
            if (IsReady())
            {
                StandInAds.AdReady = false;
                result = ShowResult.Finished;
            }

            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
