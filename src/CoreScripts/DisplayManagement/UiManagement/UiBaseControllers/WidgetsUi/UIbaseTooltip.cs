/*
 * Base tooltip widget that fades its root UIWidget in and out with DOTween and places itself
 * relative to an anchor point. The CreateTooltip factory builds a tooltip only for
 * ItemHolderTooltip. It loads the "ItemHolderTooltip" prefab under tooltipsRoot and then calls
 * Initialize, SetDataContext, Reposition and Enable in that order. That order is required, because
 * the fade and repositioning need the root widget found during initialization.
 */
namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi
{
    using System.Collections.Generic;
    using DG.Tweening;
    using UnityEngine;

    public class UIbaseTooltip : UiBaseWidgetView
    {
        /// <summary>
        /// Found in OnInitialize, so it is null until Initialize has run.
        /// </summary>
        protected UIWidget _rootWidget;

        public UiTooltipType TooltipType { get; protected set; }

        protected override void OnInitialize()
        {
            _rootWidget = MainRoot.GetComponent<UIWidget>();
        }

        /// <summary>
        /// The base version stores only the type. Subclasses can override this to use the model.
        /// </summary>
        public virtual void SetDataContext(UiTooltipType tooltipType, object model)
        {
            TooltipType = tooltipType;
        }

        protected override void OnWidgetEnable()
        {
            // Killing tweens on this target first stops a fade-out that is still running, so its
            // completion callback cannot deactivate a tooltip that has just been re-enabled.
            DOTween.Kill(_rootWidget);
            DOTween.ToAlpha(() => _rootWidget.color, value => _rootWidget.color = value, 1, 0.2f)
                .SetTarget(_rootWidget);
        }

        protected override void OnWidgetDisable()
        {
            DOTween.Kill(_rootWidget);
            // Fades to zero over 0.2 seconds and deactivates MainRoot only when the fade finishes.
            // SetTarget lets DOTween.Kill find this tween.
            DOTween.ToAlpha(() => _rootWidget.color, value => _rootWidget.color = value, 0f, 0.2f)
                .SetTarget(_rootWidget)
                .OnComplete(
                    () =>
                    {
                        MainRoot.SetActive(false);
                    });
        }

        public void Reposition(Vector3 localcorners)
        {
            _rootWidget.cachedTransform.position = localcorners;
            // Moves the widget up from the anchor by two thirds of its own height. For example, a
            // widget 90 units tall moves up by 60.
            NGUIMath.MoveWidget(_rootWidget, 0, _rootWidget.localSize.y / 1.5f);
        }

        public static UIbaseTooltip CreateTooltip(UiTooltipType tooltipType, object dataModel, Dictionary<string, object> showParams, GameObject tooltipsRoot)
        {
            if (tooltipType == UiTooltipType.ItemHolderTooltip)
            {
                var tooltipObj = DataManagement.ResourcesManagement.ConcreteResourcesManagers.AssetResourcesManager.AddChildFromReference(
                                     tooltipsRoot,
                                     "ItemHolderTooltip");
                if (tooltipObj != null)
                {
                    var tooltip = tooltipObj.GetComponent<UIbaseTooltip>();
                    tooltip.Initialize();

                    tooltip.SetDataContext(tooltipType, dataModel);
                    // showParams must hold a boxed Vector3 under "parentLocalCorners". A missing
                    // key or a different value type throws here.
                    tooltip.Reposition((Vector3)(showParams["parentLocalCorners"]));
                    tooltip.Enable();

                    return tooltip;
                }
            }

            return null;
        }
    }
}
