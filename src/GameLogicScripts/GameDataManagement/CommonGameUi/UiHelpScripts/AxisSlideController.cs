/*
 * Wraps an axis slider. It initializes the drag control, forwards each manual update to it, and
 * sets the background alpha to the absolute slider value, so a value of -0.5 gives an alpha of
 * 0.5.
 */
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts
{
    public class AxisSlideController : UiBaseWidgetView
    {
        [SerializeField] private AxisSliderSpriteControl _dragObject;
        [SerializeField] private UISprite _backgroundSprite;
        
        protected override void OnInitialize()
        {
            _dragObject.Initialize();
        }

        protected override void OnManualUpdate(float timeDelta)
        {
            _dragObject.ManualUpdate(timeDelta);
            _backgroundSprite.alpha = Mathf.Abs(_dragObject.GetCurrentValue());
        }

        public Vector2 GetControlValue()
        {
            return _dragObject.GetCurrentValueOnAxis();
        }
    }
}
