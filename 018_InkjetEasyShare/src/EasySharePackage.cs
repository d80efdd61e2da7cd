/*
 * Plugs EasyShare into the host, but only when the platform singleton exists and EasyShare is
 * installed. SetUp resolves the media source, enables it from settings and registers it, then adds
 * it to MediaCenter. It then runs platform initialization on a worker thread and blocks on an
 * AutoResetEvent until LoadThread signals. The send-to collapsible panel and the settings panel
 * are placed into their regions only if initialization succeeded. The nested collapsible panel
 * hosts a SendToEasySharePanel and refreshes it whenever its ExpandedChanged event fires.
 */
using System;
using System.Drawing;
using System.Threading;
using Inkjet.Core;
using Inkjet.Core.Packages;
using Inkjet.Core.Regions;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.EasyShare
{
    [PackageAttribute(Name = "EasySharePackage", LoadingMode = PackagesLoadingMode.Manually, BelongToCategories = new Categories[] { Categories.HomeCenter, Categories.SendTo })]
    public class EasySharePackage : IPackage
    {
        // Starts unsignaled and is set by LoadThread once per SetUp run; SetUp's WaitOne consumes
        // the signal, so the event is unsignaled again afterwards.
        private AutoResetEvent m_LoadFinished = new AutoResetEvent(false);
        // Captured when the package is constructed; SetUp treats null as EasyShare being
        // unavailable and does nothing.
        private EasySharePlatform m_EasySharePlatformInstance = EasySharePlatform.Instance;

        #region IPackage members
        public void SetUp(IAiOContainer container)
        {
            if ((m_EasySharePlatformInstance != null) && (EasySharePlatform.IsEasyShareInstalled()))
            {
                EasyShareMediaSource easyShareMediaSource = container.Resolve<EasyShareMediaSource>();
                // A failed resolution is logged and ends SetUp before anything is registered or
                // any thread is started.
                if (easyShareMediaSource == null)
                {
                    LoggerManager.Write("Can not Resolve<EasyShareMediaSource>", LogCategory.Diagnostic, LogCategory.Norm, this);
                    return;
                }
                // Enable follows the saved EasyShareEnabled setting and is applied before the
                // source is registered and listed in MediaCenter.
                easyShareMediaSource.Enable = Inkjet.EasyShare.Properties.Settings.Default.EasyShareEnabled;
                container.Register(typeof(EasyShareMediaSource), easyShareMediaSource);
                MediaCenter mediaCenter = container.Resolve<MediaCenter>();
                // MediaCenter is optional; without it the source is still registered but not added
                // to the media sources.
                if (mediaCenter != null)
                {
                    mediaCenter.Sources.Add(easyShareMediaSource);
                }

                // delay EasySharePlatform init since it takes too long.
                Thread t1 = new Thread(new ThreadStart(LoadThread));
                t1.Start();
                // LoadThread sets the event even when Initialize throws, so this wait returns
                // after success or failure alike.
                m_LoadFinished.WaitOne();


                // Initialized stays false when Initialize threw, and then neither UI panel is
                // added to a region.
                if (!m_EasySharePlatformInstance.Initialized)
                {
                    return;
                }

                // Both panels are added by type: the send-to panel into DestinationMethodRegion
                // and the settings panel into HCSettingsRegion.
                IRegionManager regionDestination = ServiceLocator.Current.GetService<IRegionManager>();
                regionDestination.Regions["DestinationMethodRegion"].Add(typeof(EasyShareCollapsiblePanel));
                regionDestination.Regions["HCSettingsRegion"].Add(typeof(EasyShareSettingsPanel));
            }
        }

        private void LoadThread()
        {
            // An already initialized platform is not initialized again; only the signal is sent.
            if (!m_EasySharePlatformInstance.Initialized)
            {
                // do not use the cached data in EasyShare to avoid that some albums were created by not cached yet.
                try
                {
                    m_EasySharePlatformInstance.Initialize(false);
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed so control always reaches the Set
                    // below and releases SetUp's WaitOne.
                    LoggerManager.Write(ex, LogCategory.Diagnostic, this);
                }
        }
            m_LoadFinished.Set();
        }
        #endregion IPackage members

        // Collapsible wrapper holding one SendToEasySharePanel docked left, with the content area
        // sized to that panel's height at construction.
        private class EasyShareCollapsiblePanel : CommonControls.Panel.CollapsiblePanel
        {
            SendToEasySharePanel m_EasySharePanel;

            public EasyShareCollapsiblePanel()
            {
                m_EasySharePanel = new SendToEasySharePanel();
                m_EasySharePanel.Dock = System.Windows.Forms.DockStyle.Left;
                string essString = Inkjet.EasyShare.Properties.Resources.SendToEasyShare;
                this.Text = essString;
                this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(181)))), ((int)(((byte)(181)))), ((int)(((byte)(181)))));
                this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
                this.Icon = Inkjet.EasyShare.Properties.Resources.SendToEasyshareIcon;
                this.IconDisabled = Inkjet.EasyShare.Properties.Resources.SendToEasyshareIconDisabled;
                this.ContentPanelHeight = m_EasySharePanel.Height;
                this.ContentPanel.Controls.Add(m_EasySharePanel);

                // Each ExpandedChanged refreshes the inner panel, which reloads albums and
                // reinstalls the navigation send command through UpdateEasySharePanel.
                this.ExpandedChanged += new EventHandler(collapsiblePanel_ExpandedChanged);
            }

            private void collapsiblePanel_ExpandedChanged(object sender, EventArgs e)
            {
                if (m_EasySharePanel != null)
                {
                    m_EasySharePanel.UpdateEasySharePanel();
                }
            }
        }
    }
}
