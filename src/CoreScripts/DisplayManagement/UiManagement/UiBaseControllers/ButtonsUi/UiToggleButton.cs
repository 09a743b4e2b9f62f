/*
 * A button with an on/off flag, shown by tinting the icon with OnColor or OffColor. A click flips
 * the flag before the linked view is notified. SetState sets it directly without notifying anyone.
 */
using UnityEngine;

namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi
{
	public class UiToggleButton : UiButtonController 
	{
		public Color OnColor;
		public Color OffColor;

		private bool _onState;

		public void SetState(bool isOnState)
		{
			_onState = isOnState;
			UpdateIcon();
		}

		public bool IsOnState()
		{
			return _onState;
		}

	    protected override void BeforeButtonClicked()
	    {
            _onState = ! _onState;
	        UpdateIcon();
		}

	    private void UpdateIcon()
	    {
            SetIconSpriteColor(IsOnState() ?  OnColor : OffColor);
        }
    }
}
