/*
 * Progress bar widget that sets a UISprite's fill amount, clamped to 0..1, and activates itself
 * the first time it is updated while disabled.
 */
namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi
{
    using UnityEngine;

    public class UiProgressBarController : UiBaseWidgetView
    {
        [SerializeField]
        private UISprite _fillSprite;

        public void DisableTextLabel()
        {
        }

        public void SetFillAmount(float fillAmount)
        {
            if (!IsEnabled())
            {
                Enable();
            }
            // Clamping keeps input within range, so 1.3 becomes 1 and -0.2 becomes 0.
            _fillSprite.fillAmount = Mathf.Clamp(fillAmount, 0, 1);
        }

        public void SetFillAmount(float fillAmount, string textToWrite)
        {
            SetFillAmount(fillAmount);
        }
    }
}
