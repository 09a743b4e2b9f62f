/*
 * Fades a HUD overlay from opaque to transparent over 0.3 s each time the widget is enabled, and
 * sets it back to opaque when the widget is disabled, so every enable plays the same fade.
 */
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using DG.Tweening;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
    public class SniperRifleAimView : UiBaseWidgetView
    {
        [SerializeField]
        private UIWidget _fade;

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        protected override void OnWidgetEnable()
        {
            DOTween.ToAlpha(() =>
            {
                return _fade.color;
            }, value =>
            {
                _fade.color = value;
            }, 0f, 0.3f);
        }

        protected override void OnWidgetDisable()
        {
            _fade.alpha = 1f;
        }
    }
}
