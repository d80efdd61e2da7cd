/*
 * Defines three named panel-visibility states with explicit values 0, 1 and 2.
 */
namespace Inkjet.Facebook
{
    public enum SettingsStates
    {
        HideSetupPanel = 0,
        HideRemoveAndChangePanel = 1,
        ShowSetupAndRemovePanel = 2,
    }
}
