// Stand-in for NGUI's UIScrollView (the NGUI UI asset is not available here): keeps its scroll bars and settings; as nothing is drawn or clipped, its contents are not moved.
public class UIScrollView : UnityEngine.MonoBehaviour
{
    public enum ShowCondition
    {
        Always,
        OnlyIfNeeded,
        WhenDragging,
    }

    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;

    public UIProgressBar verticalScrollBar;

    /// <summary>
    /// Called when a scroll bar's value changes: the contents would follow the bar; there is no
    /// clipped view here, so nothing moves.
    /// </summary>
    public void OnScrollBar()
    {
    }

    /// <summary>
    /// Would place the contents at the scroll bars' values; there is no clipped view here, so
    /// nothing moves.
    /// </summary>
    public void UpdatePosition()
    {
    }
}
