namespace Inkjet.PhotoBucket
{
    /// <summary>
    /// Defines the states that respresent the state of the setting controls.
    /// </summary>
    public enum SettingsStates
    {
        /// <summary>
        /// Indicates that the sign in areas should be hidden.
        /// </summary>
        HideSetupPanel,

        /// <summary>
        /// Indicates that the remove area should be hidden and the change area should be visible.
        /// </summary>
        HideRemoveAndChangePanel,

        /// <summary>
        /// Indicates that the sign in and remove areas should be visible.
        /// </summary>
        ShowSetupAndRemovePanel
    }
}
