/*
 * Plugs the gallery destination into the host application as an on-demand package in the
 * Destinations category. SetUp resolves the media source, registers it, applies the enabled
 * setting and adds it to the media center. It then adds a collapsible upload panel type and a
 * settings panel type to two named UI regions. If the media source cannot be resolved, the error
 * is logged and neither region is touched. The nested collapsible panel hosts a SendToGalleryPanel
 * and reloads its album list each time it is expanded.
 */
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Packages;
using Inkjet.Core.Regions;
using Inkjet.Diagnostics.Logging;

using CommonControls.Panel;

using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace Inkjet.FenriRel
{
    [Package(LoadingMode = LoadingMode.OnDemand, Name = "FenriRelPackage", BelongToCategories = new Categories[] { Categories.Destinations })]
    public class FenriRelPackage : IPackage
    {
        private VelnetoCollapsiblePanel m_CollapsiblePanel;

        #region IPackage Implementations

        public void SetUp(IAiOContainer container)
        {
            FenriRelMediaSource velnetoMediaSource = container.Resolve<FenriRelMediaSource>();
            if (velnetoMediaSource != null)
            {
                // Registers the instance just resolved under its own type.
                container.Register(typeof(FenriRelMediaSource), velnetoMediaSource);
                // The source's Enable flag is copied from the saved settings only at setup time.
                velnetoMediaSource.Enable = Properties.Settings.Default.FenriRelEnabled;
                MediaCenter center = container.Resolve<MediaCenter>();
                if (center != null)
                {
                    center.Sources.Add(velnetoMediaSource);
                }
            }
            else
            {
                LoggerManager.Write("Can not Resolve<FenriRelMediaSource>", 3, LogCategory.Error, this);
                return;
            }

            // Region registration happens only after the media source step succeeded, because the
            // failure branch above returns early.
            IRegionManager rm = ServiceLocator.Current.GetService<IRegionManager>();

            rm.Regions["DestinationMethodRegion"].Add(typeof(VelnetoCollapsiblePanel));

            //Add FenriRel settings into HC settings
            rm.Regions["HCSettingsRegion"].Add(typeof(GallerySettingsPanel));
        }
        #endregion

        class VelnetoCollapsiblePanel : CommonControls.Panel.CollapsiblePanel
        {
            private SendToGalleryPanel m_SendToPanel;

            /// <summary>
            /// Builds the header (icon, disabled icon, text, font) and sizes the content area to
            /// the hosted panel's height before adding it.
            /// </summary>
            public VelnetoCollapsiblePanel()
            {
                m_SendToPanel = new SendToGalleryPanel();
                m_SendToPanel.Dock = DockStyle.None;
                m_SendToPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                string velnetoCollapsiblePanelText = Properties.Resources.UploadToFenriRel;

                Icon = Properties.Resources.SendToFenriRelIcon;
                IconDisabled = Properties.Resources.SendToFenriRelIconDisabled;
                Text = velnetoCollapsiblePanelText;
                ForeColor = Color.FromArgb(0, 0xB5, 0xB5, 0xB5);
                Font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
                Dock = DockStyle.None;
                Anchor = AnchorStyles.Top | AnchorStyles.Left;

                ContentPanelHeight = m_SendToPanel.Height;
                ContentPanel.AutoSize = true;
                ContentPanel.Controls.Add(m_SendToPanel);

                ExpandedChanged += new System.EventHandler(m_CollapsiblePanel_ExpandedChanged);
            }

            /// <summary>
            /// Runs only on expansion, not on collapse. The main form is repainted first because
            /// UpdateGalleryPanel then fetches the album list synchronously on the UI thread, and
            /// the wait cursor covers that pause.
            /// </summary>
            private void m_CollapsiblePanel_ExpandedChanged(object sender, System.EventArgs e)
            {
                if (Expanded)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Control mainform = Control.FromHandle(Process.GetCurrentProcess().MainWindowHandle);
                    // Mono reports no main window handle for the current process.
                    if (mainform != null)
                        mainform.Refresh();
                    m_SendToPanel.UpdateGalleryPanel();
                }
            }
        }
    }

    /// <summary>
    /// A media source whose only library, added in the constructor, is bound back to this source.
    /// </summary>
    public class FenriRelMediaSource : MediaSource
    {
        public FenriRelMediaSource()
            : base()
        {
            Icon = Properties.Resources.FenriRelIcon;
            FenriRelImageMediaLibrary library = new FenriRelImageMediaLibrary(this);
            Libraries.Add(library);
        }
    }
}
