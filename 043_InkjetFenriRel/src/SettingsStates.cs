/*
 * Three settings-panel display states, each naming which panels are hidden or shown.
 */
namespace Inkjet.FenriRel
{
    public enum SettingsStates
    {
        HideSetupPanel,
        HideRemoveAndChangePanel,
        ShowSetupAndRemovePanel
    }
}
