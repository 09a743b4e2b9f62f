/*
 * Shows a text on a label at full opacity and fades it evenly to invisible over a given number of
 * seconds, using one coroutine at a time. A new SetText restarts the fade, and Disable stops it
 * and hides the label at once.
 */
using System.Collections;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement.ShopUi
{
	public class UiFadeOutLabel : MonoBehaviour
	{
		[SerializeField] private UILabel _textLabel;

		private Coroutine _fadeCoroutine;

		public void SetText(string textToShow, float secondsToFade)
		{
			// Coroutines cannot start on an inactive object, so calls made while hidden are
			// ignored.
			if (!gameObject.activeInHierarchy) return;
			if (_fadeCoroutine != null)
			{
				StopCoroutine(_fadeCoroutine);
			}
			
			_textLabel.text = textToShow;
			_textLabel.alpha = 1.0f;

			_fadeCoroutine = StartCoroutine(FadeTextCoroutine(secondsToFade));
		}

		private IEnumerator FadeTextCoroutine(float secondsToFade)
		{
			var remainingFadeTime = secondsToFade;

			// With secondsToFade of zero or less the loop never runs and the text stays fully
			// visible.
			while (remainingFadeTime > 0)
			{
				remainingFadeTime -= Time.deltaTime;
				yield return new WaitForEndOfFrame();

				// Alpha is set after the frame wait; for example, with 2 seconds and 1 second
				// gone, alpha is 0.5.
				_textLabel.alpha = remainingFadeTime / secondsToFade;
			}

			_fadeCoroutine = null;
		}

		public void Disable()
		{
			if (_fadeCoroutine != null)
			{
				StopCoroutine(_fadeCoroutine);
			}

			_textLabel.alpha = 0.0f;
		}
	}
}
