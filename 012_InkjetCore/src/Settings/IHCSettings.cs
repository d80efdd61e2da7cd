/*
 * Settings contract with load and save, plus a callback receiving changed settings.
 */
namespace Inkjet.Core.Settings
{
    public interface IHCSettings
    {
        void LoadSetting();

        void SaveSetting();
    }

	public interface IHCSettingsChanged
	{
		void Changed(IHCSettings hcSettings);
	}
}
