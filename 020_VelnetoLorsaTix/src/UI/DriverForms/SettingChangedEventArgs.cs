/*
 * Immutable event payload carrying a setting's name and its new value as strings; both are fixed
 * at construction and exposed read-only.
 */
namespace Velneto.LorsaTix.UI.DriverForms
{
  public class SettingChangedEventArgs : System.EventArgs
  {
    private string m_strSettingName;
    private string m_strNewValue;
    public SettingChangedEventArgs(string a_strSettingName, string a_strNewValue)
    {
      this.m_strSettingName = a_strSettingName;
      this.m_strNewValue = a_strNewValue;
    }

    public string SettingName
    {
      get
      {
        return this.m_strSettingName;
      }
    }

    public string NewValue
    {
      get
      {
        return this.m_strNewValue;
      }
    }
  }
}
