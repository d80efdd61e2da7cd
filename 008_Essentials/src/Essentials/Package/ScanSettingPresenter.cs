/*
 * Shows the scan settings form as a workflow page in the shared "WorkspaceRegion". Show builds a
 * new form only when the region does not already hold the current one, and continues only if the
 * form's OnFormSwitchingIn returns true. It then sets the heading strip to the scan-settings text
 * with help id "12", and adds and activates the form. Hide only deactivates the form. Reset
 * switches it out, removes it from the region, disposes it and sets the field to null, so a later
 * Show starts over. OnShowing and OnHiding always return true.
 */
namespace Essentials.Package
{
    using System;
    using Inkjet.Localization;
    using Inkjet.Core.Regions;
    using Inkjet.Windows;
    using Inkjet.Core.Workflow;
    using Inkjet.Core;

    ///-----------------------------------------------------------------------------
    /// Project	 : Inkjet.TouchscreenUI
    /// Class	 : ScanSettingPresenter
    /// 
    /// <summary>
    /// This class provides presenter of scan settings 
    /// </summary>
    ///-----------------------------------------------------------------------------
    internal class ScanSettingPresenter : WorkflowPageContent
    {
        /// <summary>
        /// Null before the first Show and after each Reset; Hide and Reset test it before touching
        /// the region.
        /// </summary>
        private ScanSettingsForm m_ScanSettingsForm;
        private IRegion m_ScanSettingsRegion;

        public ScanSettingPresenter()
        {
            m_ScanSettingsForm = null;

            // Resolved once at construction, so every later Show, Hide and Reset works against
            // whichever region was registered under this name at that time.
            IRegionManager manager = ServiceLocator.Current.GetService<IRegionManager>();
            m_ScanSettingsRegion = manager.Regions["WorkspaceRegion"];
        }

        private bool InitializeView()
        {
            m_ScanSettingsForm = new ScanSettingsForm();
            // A false result makes Show stop before the form is added to the region, although the
            // field now refers to the new form.
            return m_ScanSettingsForm.OnFormSwitchingIn();
        }

        public override void Reset()
        {
            if (m_ScanSettingsForm != null)
            {
                // The form is switched out and removed from the region before it is disposed, and
                // the field is cleared so later Hide and Reset calls skip it.
                m_ScanSettingsForm.OnFormSwitchingOut();
                m_ScanSettingsRegion.Remove(m_ScanSettingsForm);

                m_ScanSettingsForm.Dispose();
                m_ScanSettingsForm = null;
            }
        }

        public override void Show()
        {
            // Guards against building and adding another form while the current one is still among
            // the region's views.
            if (m_ScanSettingsRegion != null && !(m_ScanSettingsRegion.Views.Contains(m_ScanSettingsForm)))
            {
                if (InitializeView())
                {
                    // Headingstrip
                    IHeadingStripManager headingStripManager = ServiceLocator.Current.GetService<IHeadingStripManager>();
                    // The heading strip is updated only when both the service and its strip exist;
                    // the form is shown either way.
                    if (IsNonNull(headingStripManager) && IsNonNull(headingStripManager.HeadingStrip))
                    {
                        headingStripManager.HeadingStrip.NavigateText = Properties.Resources.PrinterScanSettingNavigateText;
                        headingStripManager.HeadingStrip.NavigatePictureName = Properties.Resources.VelnetoImageName;
                        headingStripManager.HeadingStrip.HelpId = "12";
                        headingStripManager.HeadingStrip.AtHome = false;
                    }

                    m_ScanSettingsRegion.Add(m_ScanSettingsForm);
                    m_ScanSettingsRegion.Activate(m_ScanSettingsForm);
                }
            }
        }

        public override bool OnShowing()
        {
            return true;
        }

        public override bool OnHiding()
        {
            return true;
        }

        public override void Hide()
        {
            if (m_ScanSettingsRegion != null && m_ScanSettingsForm != null)
            {
                // The form stays in the region and alive after this; only Reset removes and
                // disposes it.
                m_ScanSettingsRegion.Deactivate(m_ScanSettingsForm);
            }
        }

        private static bool IsNonNull(object value)
        {
            return value != null;
        }
    }
}
