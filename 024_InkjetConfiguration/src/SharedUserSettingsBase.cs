namespace Inkjet.Configuration
{
    using System.Configuration;

    /// <summary>
    /// Base of the settings classes that one program uses from several threads. They all keep
    /// their values in the program's one user.config, which the settings provider reads on a
    /// class's first use and rewrites whole on each save: their loads and saves go one at a time,
    /// so a class read while another saves does not get its defaults, and two saves do not
    /// collide on the file (sharing violation).
    /// </summary>
    public abstract class SharedUserSettingsBase : ApplicationSettingsBase
    {
        private static readonly object s_UserConfigLock = new object();

        public override object this[string propertyName]
        {
            get { lock (s_UserConfigLock) { return base[propertyName]; } }
            set { lock (s_UserConfigLock) { base[propertyName] = value; } }
        }

        public override void Save()
        {
            lock (s_UserConfigLock) { base.Save(); }
        }
    }
}
