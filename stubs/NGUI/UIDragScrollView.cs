// Stand-in for NGUI's UIDragScrollView (the NGUI UI asset is not available here): names the scroll view that drags on this object would scroll.
public class UIDragScrollView : UnityEngine.MonoBehaviour
{
    public UIScrollView scrollView;
}
