/*
 * Base for full screens that own panels and one reusable tooltip. ShowPanelView creates a panel
 * prefab under the panels root, initializes it and tracks it. ManualUpdate runs the screen's own
 * hook, drops tracked panels that have been destroyed, then updates those still showing.
 * ShowTooltip reuses the stored tooltip when its type matches and otherwise creates and stores a
 * new one. Show and Hide toggle the panels root, not the screen's MainRoot.
 */
using System.Collections.Generic;

using UnityEngine;

using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;

namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers
{
    public class UiBaseScreenView : UiBaseView
    {
        public bool LockMovement { get; protected set; }
        public bool IsShowing { get; protected set; }


        [SerializeField]
		protected GameObject _tooltipsRoot;

        [SerializeField]
        private GameObject _panelsRoot;

        protected UIbaseTooltip _tooltipView;

        /// <summary>
        /// Panels are added here; destroyed panels are dropped from this list on update.
        /// </summary>
        private readonly List<UiBasePanelView> _openedPanelViews = new List<UiBasePanelView>();

        public void Initialize()
		{
            OnInitialize();
		}

        protected virtual void OnInitialize()
        {
        }

        public void ManualUpdate(float deltaTime)
        {
            OnManualUpdate(deltaTime);

            // Destroyed Unity objects compare equal to null, so a panel that destroyed itself,
            // such as a faded-out loader, is removed before the loop touches it.
            _openedPanelViews.RemoveAll(panelView => panelView == null);

            foreach (UiBasePanelView sceenView in _openedPanelViews)
            {
                // The panel checks IsShowing again itself, so this check only skips the call.
                if(sceenView.IsShowing)
                    sceenView.ManualUpdate(deltaTime);
            }
        }

        protected virtual void OnManualUpdate(float deltaTime)
        {
        }


        public UiBasePanelView ShowPanelView(string viewPrefabName, Dictionary<string, object> showParams = null, bool showInSpecialRoot = false)
        {
            // The new panel is initialized but not shown. Callers must call Show on it when ready.
            var panelObject = AssetResourcesManager.AddChildFromReference(_panelsRoot, viewPrefabName);
            var panelView = panelObject.GetComponent<UiBasePanelView>();
            panelView.Initialize(showParams);
            
            _openedPanelViews.Add(panelView);
            
            return panelView;
        }

        public virtual void Show()
        {
            OnShow();
            _panelsRoot.SetActive(true);
            IsShowing = true;
        }

        public virtual void Hide()
        {
            OnHide();
            _panelsRoot.SetActive(false);
            IsShowing = false;
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnHide()
        {
        }

        public virtual void Close()
        {
            OnClose();
            Destroy(gameObject);
        }

        protected virtual void OnClose()
        {
        }

        public UIbaseTooltip ShowTooltip(UiTooltipType tooltipType, object dataModel, Dictionary<string, object> showParams)
        {
            // A tooltip is reused only for the same type. For example, two item-holder tooltips in
            // a row share one view, which is repositioned using showParams["parentLocalCorners"].
            // That entry must be present and must hold a Vector3.
            if (_tooltipView != null && _tooltipView.TooltipType == tooltipType)
            {
                _tooltipView.SetDataContext(tooltipType, dataModel);
                _tooltipView.Reposition((Vector3) showParams["parentLocalCorners"]);
                _tooltipView.Enable();
                return _tooltipView;
            }
            else
            {
                // The new tooltip is stored in _tooltipView so it can be reused
                // later.
                _tooltipView = CreateTooltipView(tooltipType, dataModel, showParams);
                return _tooltipView;
            }
        }

        private UIbaseTooltip CreateTooltipView(UiTooltipType tooltipType, object dataModel, Dictionary<string, object> showParams)
        {
            // Only ItemHolderTooltip creates a view. Any other type returns null, and ShowTooltip
            // stores that null in _tooltipView.
            switch (tooltipType)
            {
                case UiTooltipType.ItemHolderTooltip:
                    return UIbaseTooltip.CreateTooltip(tooltipType, dataModel, showParams, _tooltipsRoot );
                
                default:
                    return null;
            }
        }
    }
}
