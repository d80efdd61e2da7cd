/*
 * Shows the fax settings form as a workflow page inside the shared "WorkspaceRegion". Show builds
 * a new form only when the region does not already hold the current one, and lets the form's
 * OnFormSwitchingIn result decide whether to go on. It then sets the heading strip, adds the form
 * to the region and activates it. Hide only deactivates the form. Reset switches the form out,
 * removes it from the region, disposes it and clears the field, so the next Show builds a fresh
 * one. OnShowing and OnHiding always return true.
 */
namespace Essentials.Package
{
    using System;
    using Inkjet.Localization;
    using Inkjet.Core.Regions;
    using Inkjet.Windows;
    using Inkjet.Core.Workflow;
    using Inkjet.DeviceSettings;
    using Inkjet.Core;

    ///-----------------------------------------------------------------------------
    /// Project	 : Inkjet.TouchscreenUI
    /// Class	 : FaxSettingPresenter
    ///
    /// <summary>
    /// This class provides presenter of Fax settings 
    /// </summary>
    ///-----------------------------------------------------------------------------
    internal class FaxSettingPresenter : WorkflowPageContent
    {
        /// <summary>
        /// Null until Show builds a form, and null again after Reset; Hide and Reset both check it
        /// before use.
        /// </summary>
        private FaxSettingsForm m_FaxSettingsForm;
        private IRegion m_FaxSettingsRegion;

        public FaxSettingPresenter()
        {
            m_FaxSettingsForm = null;

            // The region is looked up by name once, here, and the same region is used by Show,
            // Hide and Reset for this presenter's lifetime.
            IRegionManager manager = ServiceLocator.Current.GetService<IRegionManager>();
            m_FaxSettingsRegion = manager.Regions["WorkspaceRegion"];
        }

        private bool InitializeView()
        {
            m_FaxSettingsForm = new FaxSettingsForm();
            // If OnFormSwitchingIn returns false, Show stops; the new form stays in the field but
            // is never added to the region.
            return m_FaxSettingsForm.OnFormSwitchingIn();
        }

        public override void Reset()
        {
            if (m_FaxSettingsForm != null)
            {
                // The form is switched out and removed from the region before it is disposed, and
                // the field is nulled so Hide and Reset skip it afterwards.
                m_FaxSettingsForm.OnFormSwitchingOut();
                m_FaxSettingsRegion.Remove(m_FaxSettingsForm);

                m_FaxSettingsForm.Dispose();
                m_FaxSettingsForm = null;
            }
        }

        public override void Show()
        {
            // The Contains check keeps a repeated Show from building and adding a second form
            // while the current one is still a view in the region.
            if (m_FaxSettingsRegion != null && !(m_FaxSettingsRegion.Views.Contains(m_FaxSettingsForm)))
            {
                if (InitializeView())
                {
                    // Headingstrip
                    IHeadingStripManager headingStripManager = ServiceLocator.Current.GetService<IHeadingStripManager>();
                    // The heading strip is updated only when both the service and its strip exist;
                    // the form is added and activated either way.
                    if (IsNonNull(headingStripManager) && IsNonNull(headingStripManager.HeadingStrip))
                    {
                        headingStripManager.HeadingStrip.NavigateText = Properties.Resources.FaxSettingsNavigateText;
                        headingStripManager.HeadingStrip.NavigatePictureName = Properties.Resources.VelnetoImageName;
                        headingStripManager.HeadingStrip.HelpId = "7";
                        headingStripManager.HeadingStrip.AtHome = false;
                    }

                    m_FaxSettingsRegion.Add(m_FaxSettingsForm);
                    m_FaxSettingsRegion.Activate(m_FaxSettingsForm);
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
            if (m_FaxSettingsRegion != null && m_FaxSettingsForm != null)
            {
                // The form is deactivated but not removed or disposed here; Reset does that.
                m_FaxSettingsRegion.Deactivate(m_FaxSettingsForm);
            }
        }

        private static bool IsNonNull(object value)
        {
            return value != null;
        }
    }
}
