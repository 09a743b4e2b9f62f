using System.Collections;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Advertisements;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement
{
    public class RewardedVideoPlayer: MonoBehaviour
    {
        private GameManager _gameManager;
        private Coroutine _playAdCoroutine;

        private const int MoneyToWatch = 25;
        private const float WaitForAdTime = 5.0f;

        [SerializeField] private bool testMode = false;
        private string androidGameId = "ANDROID_GAME_ID_PLACEHOLDER";
        private string iosGameId = "IOS_GAME_ID_PLACEHOLDER";

        private bool _tryingToStartAd = false;

        private void Start()
        {
            InitializeAds();
        }

        private void InitializeAds()
        {
            if (Advertisement.isSupported && !Advertisement.isInitialized)
            {
                string gameId = null;
#if UNITY_ANDROID
                gameId = androidGameId;
#elif UNITY_IOS
            gameId = iosGameId;
#elif UNITY_EDITOR
            gameId = androidGameId;
#endif

                Advertisement.Initialize(gameId, testMode);
            }
        }

        public void Initialize()
        {
            _gameManager = GameManager.Instance;

            _tryingToStartAd = false;
        }

        public void PlayAd()
        {
            if (!Advertisement.isInitialized)
            {
                InitializeAds();
                return;
            }

            if (_tryingToStartAd)
            {
                return;
            }

            _tryingToStartAd = true;

            _playAdCoroutine = StartCoroutine(PlayAdCoroutine());
        }

        public void StopAd()
        {
            if (_playAdCoroutine != null)
            {
                StopCoroutine(_playAdCoroutine);
                _tryingToStartAd = false;
            }
        }

        private IEnumerator PlayAdCoroutine()
        {
            var currentAdWaitTime = 0f;

            FirebaseAnalytics.LogEvent("AdTryToStart");
            _gameManager.DataManager.NetworkPart.Analytics.LogEvent("AdPlay", "TryToStart", "TryToStart", 1);

            while (!Advertisement.IsReady() && currentAdWaitTime < WaitForAdTime)
            {
                yield return new WaitForSeconds(0.1f);
                currentAdWaitTime += 0.1f;
            }

            if (Advertisement.IsReady())
            {
                var options = new ShowOptions { resultCallback = VideoAdPlayerHandleShowResult };
                Advertisement.Show(options);
				
                FirebaseAnalytics.LogEvent("AdPlayStart");
                _gameManager.DataManager.NetworkPart.Analytics.LogEvent("AdPlay", "AdPlayStart", "AdPlayStart", 1);
            }
            else
            {
                FirebaseAnalytics.LogEvent("AdIsNotReady");
                _gameManager.DataManager.NetworkPart.Analytics.LogEvent("AdPlay", "AdIsNotReady", "AdIsNotReady", 1);
                _tryingToStartAd = false;
            }
        }

        private void VideoAdPlayerHandleShowResult(ShowResult result)
        {
            _tryingToStartAd = false;

            switch (result)
            {
                case ShowResult.Finished:
                    var moneyValue = HardCurrency.Instance.GetMoneyAmount();
                    moneyValue += MoneyToWatch;

                    HardCurrency.Instance.WriteMoney(moneyValue, MoneyToWatch);

                    FirebaseAnalytics.LogEvent("AdWasSuccessfullyPlayed");
                    _gameManager.DataManager.NetworkPart.Analytics.LogEvent("AdPlay", "AdWasSuccessfullyPlayed", "AdWasSuccessfullyPlayed", 1);
                    break;
                case ShowResult.Skipped:
                    FirebaseAnalytics.LogEvent("AdWasSkipped");
                    _gameManager.DataManager.NetworkPart.Analytics.LogEvent("AdPlay", "AdWasSkipped", "AdWasSkipped", 1);
                    break;
                case ShowResult.Failed:
                    FirebaseAnalytics.LogEvent("AdWasFailedToPlay");
                    _gameManager.DataManager.NetworkPart.Analytics.LogEvent("AdPlay", "AdWasFailedToPlay", "AdWasFailedToPlay", 1);
                    break;
            }
        }
    }
}
