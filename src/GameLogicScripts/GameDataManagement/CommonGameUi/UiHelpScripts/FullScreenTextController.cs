/*
 * Panel that shows one line of text full screen. It fades the label in, holds it, fades it out and
 * then destroys the panel. OnShow hides the label until ShowText sets the text, zeroes its alpha
 * and starts the timed sequence.
 */
using System.Collections;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts
{
    public class FullScreenTextController : UiBasePanelView
    {
        public UILabel Text;
        
        protected override void OnShow()
        {
            Text.enabled = false;
        }

        public void ShowText(string text, float fadeInTime, float showTime, float fadeOutTime)
        {
            Text.text = text;
            Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, 0);
            
            Text.enabled = true;

            StartCoroutine(ShowAndHideText(text, fadeInTime, showTime, fadeOutTime));
        }

        private IEnumerator ShowAndHideText(string text, float fadeInTime, float showTime, float fadeOutTime)
        {
            StartCoroutine(ChangeAlpha(fadeInTime, 0, 1));
            // Waits for the fade-in plus the hold; for example, 3 and 4 seconds give 7 seconds
            // before the fade-out starts.
            yield return new WaitForSeconds(fadeInTime + showTime);

            StartCoroutine(ChangeAlpha(fadeOutTime, 1, 0));
            
            yield return new WaitForSeconds(fadeOutTime);

            // Destroys the panel once the fade-out time has passed, so each panel shows its text
            // only once.
            ManualDestroy();
        }
        
        private IEnumerator ChangeAlpha(float time, float from, float to)
        {
            float timeChange = 0;
            while (timeChange < time)
            {
                Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, Mathf.Lerp(from, to, timeChange / time));
                timeChange += Time.deltaTime;        
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
