/*
 * Common base for UI views. It holds the serialized MainRoot that subclasses show, hide and fade,
 * an Initialized flag, and helpers that anchor this view's widget to another transform or fetch
 * the root's UIWidget.
 */
using UnityEngine;

namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers
{
    public class UiBaseView : MonoBehaviour
    {
        [SerializeField]
        protected GameObject MainRoot;

        protected bool Initialized = false;
        
        public void SetAnchorsToWidgetAndRescaleSize(Transform referenceWidget)
        {
            UIWidget targetWidget = GetComponent<UIWidget>();
            Transform refWidgetTransform = referenceWidget;
            // Does nothing if this object has no UIWidget or the reference transform is null.
            if (targetWidget != null && refWidgetTransform != null)
            {
                targetWidget.SetAnchor(refWidgetTransform);
                targetWidget.ResetAnchors();
            }
        }
        
        public UIWidget GetRootWidget()
        {
            // Returns null if MainRoot has no UIWidget.
            UIWidget widget = MainRoot.GetComponent<UIWidget>();
            return widget;
        }
    }
}
