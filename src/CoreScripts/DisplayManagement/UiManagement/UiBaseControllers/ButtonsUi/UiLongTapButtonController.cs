/*
 * A button that fills a sprite while held. Once it has been held for LongTapTresholdTime seconds,
 * it reports a release to the linked view by itself. Its owner must call ManualUpdate each frame,
 * because the timer advances only there. Releasing early resets the timer and the fill through the
 * press hook.
 */
using UnityEngine;

namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi
{
	public class UiLongTapButtonController : UiButtonController
	{
		[SerializeField]
		protected UISprite FillSprite;
		
		[SerializeField]
		protected float LongTapTresholdTime;

		private float _pressedTime = 0.0f;
        
        protected override void OnInitialize()
        {
            FillSprite.fillAmount = 0f;
			_pressedTime = 0.0f;
        }

        protected override void AfterOnButtonPressed()
        {
            if (!PressedState)
			{
				_pressedTime = 0f;
                FillSprite.fillAmount = 0f;
            }
        }

		public void ManualUpdate(float deltaTime)
		{
			if (PressedState)
			{
				_pressedTime += deltaTime;
				
				// Example: with a 2 s threshold, after 0.5 s held the fill is 0.25.
				FillSprite.fillAmount = _pressedTime / LongTapTresholdTime;
				
				if (_pressedTime >= LongTapTresholdTime)
				{			
					// PressedState is cleared before the real release arrives. The base handler
					// then sees a matching state and drops that later release, so the view gets
					// exactly one release.
					PressedState = false;
					LinkedView.ButtonPressed(this, PressedState);
					_pressedTime = 0;
					FillSprite.fillAmount = 0f;
				}
			}
		}

		public bool IsLongTap()
		{
			return _pressedTime >= LongTapTresholdTime;
		}
	}
}
