/*
 * Shows a log text on a HUD label with a short bounce, then fades the widget out. Each ShowText
 * call restarts the animation coroutine unless the bounce of the previous text is still running,
 * in which case the new text is dropped. _canInterrupt carries that lock between ShowText, the
 * coroutine and OnDisable.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public class InfoLogTextController : MonoBehaviour
    {
        public UIWidget WidgetToFade;
        public UILabel TextLabel;
        public float TextShowTime;
       
        private bool _canInterrupt = true;

        public void ShowText(string textToShow)
        {
            if (_canInterrupt)
            {
                StopAllCoroutines();
                TextLabel.text = textToShow;
                StartCoroutine(ShowTextCoroutine());
            }
        }

        private void OnDisable()
        {
            // Deactivating the object stops its coroutine, so without this reset a bounce cut off
            // midway would leave _canInterrupt false and every later ShowText would be ignored.
            _canInterrupt = true;
        }

        IEnumerator ShowTextCoroutine()
        {
            _canInterrupt = false;
            WidgetToFade.alpha = 1.0f;
            Vector3 currPosition = Vector3.zero;
            TextLabel.transform.localPosition = currPosition;
            float fadeTime = 0;
            // The label rises for about 0.25 s to y ≈ 10 (0.25 × 40), then the next loop brings it
            // back down over the same time.
            while (fadeTime < 0.25f)
            {
                fadeTime += Time.deltaTime;

                currPosition.y = fadeTime * 40.0f;

                TextLabel.transform.localPosition = currPosition;
                yield return new WaitForEndOfFrame();
            }

            while (fadeTime > 0.0f)
            {
                fadeTime -= Time.deltaTime;

                currPosition.y = fadeTime * 40.0f;

                TextLabel.transform.localPosition = currPosition;
                yield return new WaitForEndOfFrame();
            }

            TextLabel.transform.localPosition = Vector3.zero;
            _canInterrupt = true;
            // With TextShowTime 3 the text gets 0.5 s of bounce, 1.5 s here and 1 s of fade, about
            // 3 s in total.
            yield return new WaitForSeconds(TextShowTime - 1.5f);
            fadeTime = 1.0f;
            while (fadeTime > 0.0f)
            {
                fadeTime -= Time.deltaTime;
                WidgetToFade.alpha = fadeTime;
                yield return new WaitForEndOfFrame();
            }

            WidgetToFade.alpha = 0.0f;
        }
    }
}
