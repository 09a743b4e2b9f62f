/*
 * Flashes a damage overlay: ShowDamageEffect restarts a coroutine that ramps WidgetToFade's alpha
 * up, holds it, then fades it out. Calls made during the ramp-up are ignored.
 */
using System.Collections;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi
{
	public class UiScreenEffectsController : MonoBehaviour
	{
		public UIWidget WidgetToFade;
		
		public float WidgetShowTime;
	
		private bool _canInterrupt = true;

		private const float MAX_ALPHA = 0.5f;

		public void ShowDamageEffect()
		{
			if (_canInterrupt)
			{
				StopAllCoroutines();
				
				StartCoroutine(ShowEffectCoroutine());
			}
		}
	
		/// <summary>
		/// Alpha rises as fadeTime * 4 * 0.5, reaching 0.5 after 0.25 seconds. It then holds for
		/// WidgetShowTime minus 0.5 and falls from 0.5 to 0 over 1 second; with WidgetShowTime 2,
		/// the phases take 0.25, 1.5 and 1 seconds.
		/// </summary>
		private System.Collections.IEnumerator ShowEffectCoroutine()
		{
			_canInterrupt = false;

			WidgetToFade.alpha = 1;
			float fadeTime = 0;
			while (fadeTime < 0.25f)
			{
				fadeTime += Time.deltaTime;

				WidgetToFade.alpha = fadeTime * 4 * MAX_ALPHA;
				
				yield return new WaitForEndOfFrame();
			}

			_canInterrupt = true;
		
			yield return new WaitForSeconds(WidgetShowTime - 0.5f);
		
			fadeTime = 1;
        
			while (fadeTime > 0)
			{
				fadeTime -= Time.deltaTime;
            
				WidgetToFade.alpha = fadeTime * MAX_ALPHA;

				yield return new WaitForEndOfFrame();
			}

			WidgetToFade.alpha = 0;
		}
	}
}
