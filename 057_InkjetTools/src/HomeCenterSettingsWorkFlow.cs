/*
 * Defines a one-page workflow, "HCSettings", for home center settings. Cancel and Finish hand the
 * decision to the HomeCenterSettingsPresenter set as the page's content, and call the base
 * behaviour only when that presenter agrees. When the content is anything else, neither call does
 * anything.
 */
using Inkjet.Core.Workflow;
using Inkjet.Tools.Properties;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Tools
{
    /// <summary>
    /// HomeCenter settings workflow
    /// </summary>
    public class HomeCenterSettingsWorkflow : WorkflowBase
    {
        private WorkflowPage m_WorkflowPageSetting;

        public HomeCenterSettingsWorkflow()
        {
            InitializeToolsPage();
        }

        private void InitializeToolsPage()
        {
            // New tools page
            m_WorkflowPageSetting = new WorkflowPage("HCSettings");

            // Initialize tools page properties
            m_WorkflowPageSetting.DisplayName = Resources.HomeCenterSettingsDisplayName;
            // Help identifier is given as a string.
            m_WorkflowPageSetting.HelpID = "13"; 

            // Add tools page to the workflow
            this.Pages.Add(m_WorkflowPageSetting);
        }

        public override void Cancel()
        {
            if (m_WorkflowPageSetting != null && m_WorkflowPageSetting.Content != null && m_WorkflowPageSetting.Content is HomeCenterSettingsPresenter)
            {
                // A false result from the presenter keeps the workflow open.
                if (((HomeCenterSettingsPresenter)m_WorkflowPageSetting.Content).OnCancel())
                {
                    base.Cancel();
                }                
            }
        }

        public override void Finish()
        {
            if (m_WorkflowPageSetting != null && m_WorkflowPageSetting.Content != null && m_WorkflowPageSetting.Content is HomeCenterSettingsPresenter)
            {
                // As with Cancel, the base Finish runs only when the presenter returns true.
                if (((HomeCenterSettingsPresenter)m_WorkflowPageSetting.Content).OnFinish())
                {
                    base.Finish();
                }
            }
        }
    }
}
