// Stand-in for the game's Google Play Games plugin Plugins.Android.GoogleGame (plugin not available here): a sign-in service that is never signed in.
using UnityEngine;

namespace Plugins.Android
{
    public class GoogleGame
    {
        private static GoogleGame _instance;

        private GoogleGame()
        {
        }

        public static GoogleGame Instance()
        {
            if (_instance == null)
            {
                _instance = new GoogleGame();
            }

            return _instance;
        }

        /// <summary>There is no Google Play Games service here: every sign-in attempt fails and is logged.</summary>
        public void login(bool silent, bool showErrors)
        {
            Debug.Log("GoogleGame: sign-in failed (no Google Play Games service here); not signed in");
        }
    }
}
