namespace CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents
{
    /// <summary>
    /// Names of UI event messages. Each value is the literal that the other side of the message
    /// already sends or compares (PlayerControlsAdapter, the tool controllers, GamePlayScreenView
    /// and the item controllers), so the two must stay equal.
    /// </summary>
    public static class MessagesNames
    {
        // Buttons, handled by PlayerControlsAdapter.
        public const string QuickInventoryButtonClicked = "QuickInventoryButtonClicked";
        public const string UseButtonPressed = "UseButtonPressed";
        public const string JumpButtonClicked = "JumpButtonClicked";
        public const string RotateToRightButtonClicked = "RotateToRightButtonClicked";
        public const string RotateToLeftButtonClicked = "RotateToLeftButtonClicked";
        public const string CancelPlaceButtonClicked = "CancelPlaceButtonClicked";

        // HUD modes, sent as UiModeChangeMessage names.
        public const string PlayerControlsMode = "PlayerControlsMode";
        public const string CommonHudMode = "CommonHudMode";
        public const string ControlsHudMode = "ControlsHudMode";

        // Interaction with world objects, sent by the tool controllers.
        public const string UpdateInteractProgress = "UpdateInteractProgress";
        public const string ShowInteractionHint = "ShowInteractionHint";
        public const string HideInteractionHint = "HideInteractionHint";

        // Notifications.
        public const string ShowPlayerNotification = "ShowPlayerNotification";
    }
}
