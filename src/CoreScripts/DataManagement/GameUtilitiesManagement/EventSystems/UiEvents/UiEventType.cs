/*
 * Lists the kinds of UI event as an enum. Values run from 0 upward in declaration order, and the
 * blank lines only group members without changing their numbers.
 */
namespace CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents
{
    public enum UiEventType
    {
        UiButtonClicked,
        UiButtonPressed,

        ShowUiView,

        VirtualGamepadStickMove,
        OnScreenTouch,
        OnButtonPress,

        ShowNotification,
        ShowCenterHint,
        ButtonColorStateChange,
        OnItemDrop,
        OnItemAdd,
        ShowLogText,
        ShowPlayerDamageFx,
        UiModeChange,
        OnDragItemHolderSlot,
        PlayerCameraRotationChange,
        ScreenJoystickMove,
        InteractWithObject
    }
}
