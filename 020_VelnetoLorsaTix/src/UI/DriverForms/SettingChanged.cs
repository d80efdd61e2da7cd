/*
 * Declares the handler signature for setting-changed events: the sender plus
 * SettingChangedEventArgs.
 */
namespace Velneto.LorsaTix.UI.DriverForms
{
    public delegate void SettingChangedEventHandler(object a_objectSender, SettingChangedEventArgs a_settingchangedeventargs);
}
