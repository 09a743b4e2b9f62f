/*
 * Base for dialog windows. Initialize registers the dialog as an active view with DisplayManager,
 * applies an optional depth from the parameters, then runs the subclass hook. Close undoes this:
 * it unregisters the dialog, invokes OnCloseAction, runs the subclass hook and destroys the
 * object.
 */
using System;
using System.Collections.Generic;

namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers
{
	public class UiBaseDialogView : UiBaseView 
	{
		public Action<UiBaseDialogView> OnCloseAction;

        public void Initialize(Dictionary<string, object> showParams)
		{
            OnBaseInitialize(showParams);
            OnInitialize(showParams);
		}

        protected virtual void OnInitialize(Dictionary<string, object> showParams)
        {
        }
        
        void OnBaseInitialize(Dictionary<string, object> showParams)
        {
            // Registration happens even when showParams is null, so every initialized dialog
            // counts toward the active-view lock until it is closed.
            DisplayManager.Instance.AddActiveView(this);

            if (showParams == null)
                return;
            
            //Set depth
            if (showParams.ContainsKey("depth"))
            {
                // The value must be a boxed int, because this unboxing cast throws for other types
                // such as long or float.
                var depth = (int)showParams["depth"];
                NGUITools.AdjustDepth(gameObject, depth);
            }
        }

        public void ManualUpdate(float deltaTime)
		{
            OnManualUpdate(deltaTime);
		}

        protected virtual void OnManualUpdate(float deltaTime)
		{
		}

		public void Close()
		{
			// OnCloseAction runs before OnClose and before destruction, so listeners still get a
			// live dialog.
			OnBaseClose();
            OnClose();
            Destroy(gameObject);
        }

        protected virtual void OnClose()
		{
		}

        private void OnBaseClose()
        {
            DisplayManager.Instance.RemoveActiveView(this);

            if (OnCloseAction != null)
                OnCloseAction.Invoke(this);
        }
    }
}
