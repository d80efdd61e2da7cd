using System;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Settings;

namespace Inkjet.EasyShare {
    /// <summary>
    /// Settings panel that lets the user show or hide the EasyShare media source.
    /// </summary>
    public partial class EasyShareSettingsPanel : UserControl, IHCSettings {
        /// <summary>
        /// Initializes a new instance of the <see cref="EasyShareSettingsPanel"/> class.
        /// </summary>
        public EasyShareSettingsPanel() {
            // The checkbox is loaded only after InitializeComponent has created it, and setting
            // Checked here can raise CheckedChanged during construction.
            InitializeComponent();
            SettingMediaSource = ServiceLocator.Current.GetService<EasyShareMediaSource>();
            LoadSetting();
        }

        /// <summary>
        /// Gets or sets the media source controlled by this panel.
        /// </summary>
        internal MediaSource SettingMediaSource {
            get;
            set;
        }

        /// <summary>
        /// When a host settings-change service exists, it is only notified and saving is left to
        /// it; SaveSetting runs directly only when no such service is registered.
        /// </summary>
        private void m_ShowEasyShareCheckbox_CheckedChanged(object sender, EventArgs e) {
            IHCSettingsChanged settingsChanged = ServiceLocator.Current.GetService<IHCSettingsChanged>();
            if (settingsChanged != null) {
                settingsChanged.Changed(this);
                return;
            }
            SaveSetting();
        }

        /// <summary>
        /// Saves the setting and enables or disables the media source.
        /// </summary>
        public void SaveSetting() {
            // The stored flag is written and saved before the source is toggled, so a missing
            // media source still leaves the choice persisted.
            Properties.Settings.Default.EasyShareEnabled = m_ShowEasyShareCheckbox.Checked;
            Properties.Settings.Default.Save();
            if (SettingMediaSource != null) {
                SettingMediaSource.Enable = m_ShowEasyShareCheckbox.Checked;
            }
        }

        /// <summary>
        /// Loads the setting into the panel.
        /// </summary>
        public void LoadSetting() {
            m_ShowEasyShareCheckbox.Checked = Properties.Settings.Default.EasyShareEnabled;
        }
    }
}
