/*
 * Base for panels. Initialize runs the subclass hook, then marks the view initialized. Show and
 * Hide run their hooks before toggling MainRoot and IsShowing. ManualUpdate forwards to
 * OnManualUpdate only while the panel is showing, and ManualDestroy runs its hook before
 * destroying the object.
 */
using System.Collections.Generic;

namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers
{
    public class UiBasePanelView : UiBaseView {
        public bool IsShowing { get; protected set; }


        public void Initialize(Dictionary<string, object> showParams = null)
        {
            OnInitialize(showParams);
            
            Initialized = true;
        }
        
        protected virtual void OnInitialize(Dictionary<string, object> showParams) { }


        public void Show()
        {
            // The hook runs while MainRoot is still in its previous active state.
            OnShow();
            MainRoot.gameObject.SetActive(true);
            IsShowing = true;
        }
        
        protected virtual void OnShow() { }
    
        public void Hide()
        {
            OnHide();
            MainRoot.gameObject.SetActive(false);
            IsShowing = false;
        }
        
        protected virtual void OnHide() { }


        public void ManualUpdate(float deltaTime)
        {
            // IsShowing starts false, so a panel that was never shown gets no updates.
            if(IsShowing)
                OnManualUpdate(deltaTime);
        }
        
        protected virtual void OnManualUpdate(float deltaTime) { }


        public void ManualDestroy()
        {
            OnManualDestroy();
            Destroy(gameObject);
        }
        
        protected virtual void OnManualDestroy() { }
    }
}
