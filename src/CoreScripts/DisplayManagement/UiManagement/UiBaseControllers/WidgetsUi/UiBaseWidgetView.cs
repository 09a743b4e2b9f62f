/*
 * Base view for widgets, where each public non-virtual method calls a protected virtual hook that
 * subclasses override. Enable activates MainRoot before running its hook. Disable either
 * deactivates MainRoot first and then runs the hook, or, when animated, leaves deactivation to the
 * hook, as UIbaseTooltip does at the end of its fade.
 */
namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi
{
    using UnityEngine;

    public class UiBaseWidgetView : UiBaseView
    {
        public void Initialize()
        {
            OnInitialize();
            // Initialized is set only after the subclass hook finishes, so it is not yet true
            // inside OnInitialize.
            Initialized = true;
        }

        protected virtual void OnInitialize()
        {
        }

        //-------------------------------------------------

        public void Enable()
        {
            MainRoot.SetActive(true);
            OnWidgetEnable();
        }

        protected virtual void OnWidgetEnable()
        {
        }

        //-------------------------------------------------

        public void Disable(bool animated = false)
        {
            // In the animated case, MainRoot stays active until the hook deactivates it. A hook
            // that does not do this leaves the widget visible.
            if (animated) {
                OnWidgetDisable();
            } else {
                MainRoot.SetActive(false);
                OnWidgetDisable();
            }
        }

        protected virtual void OnWidgetDisable()
        {
        }

        //-------------------------------------------------

        public bool IsEnabled()
        {
            // Uses activeSelf, the object's own flag, so this returns true even when a parent is
            // inactive.
            return MainRoot.activeSelf;
        }
        //-------------------------------------------------
        public void ManualUpdate(float deltaTime)
        {
            OnManualUpdate(deltaTime);
        }

        protected virtual void OnManualUpdate(float timeDelta)
        {
        }
        //-------------------------------------------------

        public void ManualDestroy()
        {
            OnManualDestroy();
            // The hook runs first, while the object still exists. Unity carries out Destroy at the
            // end of the frame.
            Destroy(gameObject);
        }

        protected virtual void OnManualDestroy()
        {
        }

        //-------------------

        public void RefreshView()
        {
            OnRefreshView();
        }

        protected virtual void OnRefreshView()
        {
        }
    }
}
