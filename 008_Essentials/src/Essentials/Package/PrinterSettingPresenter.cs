/*
 * Shows the printer settings form as a workflow page in the shared workspace region, which the
 * constructor looks up once. Show creates a new form, but adds and activates it only when the
 * form's switching-in call succeeds. Hide only deactivates the form. Reset switches the form out,
 * removes it from the region, disposes it and clears the field, so a later Show builds a new form.
 */
using Inkjet.Core;
using Inkjet.Core.Regions;
using Inkjet.Core.Workflow;
using Inkjet.Windows;
using System.Windows.Forms;
using System;
using Essentials.Package.Properties;

namespace Essentials.Package
{
    internal class PrinterSettingPresenter : WorkflowPageContent
    {
        private PrinterSettingsForm m_PrinterSettingsForm;
        private IRegion m_PrinterSettingsRegion;

        public PrinterSettingPresenter()
        {
            m_PrinterSettingsForm = null;
            IRegionManager RegionManager = ServiceLocator.Current.GetService<IRegionManager>();
            m_PrinterSettingsRegion = RegionManager.Regions["WorkspaceRegion"];
        }

        private bool InitializeView()
        {
            m_PrinterSettingsForm = new PrinterSettingsForm();
            return m_PrinterSettingsForm.OnFormSwitchingIn();
        }//end InitializeView

        public override void Reset()
        {
            if (null != m_PrinterSettingsForm)
            {
                m_PrinterSettingsForm.OnFormSwitchingOut();
                m_PrinterSettingsRegion.Remove(m_PrinterSettingsForm);
                m_PrinterSettingsForm.Dispose();
                m_PrinterSettingsForm = null;
            }
        }

        public override void Show()
        {
            // The conditions run left to right and stop at the first false one. InitializeView
            // comes last, so a new form is created only when the current form is not already in
            // the region's views.
            if (m_PrinterSettingsRegion != null &&
                !m_PrinterSettingsRegion.Views.Contains(m_PrinterSettingsForm) &&
                true == InitializeView())
            {
                IHeadingStripManager HeadingManager = ServiceLocator.Current.GetService<IHeadingStripManager>();
                if (HeadingManager != null && HeadingManager.HeadingStrip != null)
                {
                    HeadingManager.HeadingStrip.NavigateText = Resources.PrinterSettingNavigateText;
                    HeadingManager.HeadingStrip.NavigatePictureName = Resources.VelnetoImageName;
                    HeadingManager.HeadingStrip.HelpId = "11";
                    HeadingManager.HeadingStrip.AtHome = false;
                }
                // The form is added before it is activated, because a region can only activate a
                // view it already holds.
                m_PrinterSettingsRegion.Add(m_PrinterSettingsForm);
                m_PrinterSettingsRegion.Activate(m_PrinterSettingsForm);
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
            if (m_PrinterSettingsRegion != null && m_PrinterSettingsForm != null)
            {
                // This leaves the form registered in the region; only Reset removes it.
                m_PrinterSettingsRegion.Deactivate(m_PrinterSettingsForm);
            }
        }
    }
}
