/*
 * Tracks whether any home center setting changed and saves the settings held by the views of one
 * region. Initialize registers this instance with the container as IHCSettingsChanged and clears
 * the flag; Changed sets it and ReInitialize clears it again. SaveSettings finds the settings
 * region by name and calls SaveSetting on every view that implements IHCSettings.
 */
using System;
using Inkjet.Core;
using Inkjet.Core.Regions;
using Inkjet.Core.Settings;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Tools
{
    /// <summary>
    /// HomeCenter Settings Model
    /// </summary>
    public class HomeCenterSettingsModel : ObservableObject, IHCSettingsChanged
    {
        public bool HCSettingsChanged
        {
            get;
            set;
        }

        /// <summary>
        /// The passed settings object is ignored; any call marks the model as changed.
        /// </summary>
        public void Changed(IHCSettings hcSettings)
        {
            HCSettingsChanged = true;
        }

        public void Initialize()
        {
            IAiOContainer container = ServiceLocator.Current.GetService<IAiOContainer>();
            // Registration comes before the flag is cleared, so the model starts out unchanged.
            container.Register(typeof(IHCSettingsChanged), this);
            HCSettingsChanged = false;
        }

        public void ReInitialize()
        {
            HCSettingsChanged = false;
        }

        public void SaveSettings()
        {
            try
            {
                IRegionManager regionManager = ServiceLocator.Current.GetService<IRegionManager>();
                IRegionCollection regions = regionManager.Regions;
                // Looked up by the region name that HomeCenterSettingsForm defines.
                IRegion region = regions[HomeCenterSettingsForm.SettingsRegion];
                foreach (var v in region.Views)
                {
                    if (v is IHCSettings)
                    {
                        try
                        {
                            ((IHCSettings)v).SaveSetting();
                        }
                        catch (Exception ex)
                        {
                            // A failing view is logged and the remaining views are still saved.
                            LoggerManager.Write(ex, LogCategory.Error, this);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure to reach the settings region stops saving and the error is logged only.
                LoggerManager.Write(ex, LogCategory.Error, this);
            }
        }        
    }
}
