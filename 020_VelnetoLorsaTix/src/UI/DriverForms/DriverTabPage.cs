using System;
using System.Windows.Forms;
using System.ComponentModel;

using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;

namespace Velneto.LorsaTix.UI.DriverForms
{
    /// <summary>
    /// This class is used to have a TabPage that is mapped to a setting in the driver.
    /// </summary>
    public class DriverTabPage : TabPage, IDriverControlLabel
    {
        #region IDriverControlLabel Members

        /// <summary>
        /// This method is called by DriverForm when a LabelItem is found from GetLabels() with ID matching
        /// the control's LabelName property.  This method should be changed in derived classes
        /// to allow the display of new labels during run-time.
        /// </summary>
        /// <param name="a_labelitem">The LabelItem with ID matching the control's LabelName, returned from the driver.</param>
        /// <exception cref="ArgumentNullException">thrown if a_labelitem is null</exception>
        public void SetLabel(LabelItem a_labelitem)
        {
            // The null check runs before the label is applied, so a null item never blanks the tab
            // text. The log line is written before the throw, so the failure still shows up when a
            // caller swallows the exception.
            if (a_labelitem == null)
            {
                Log.WriteMessage("Null argument: a_labelitem");
                throw new ArgumentNullException();
            }
            // Unlike the value controls, this method does not compare the item's ID against
            // LabelName. The caller is relied on to pass only the matching label.
            Text = a_labelitem.Text;
        }

        /// <summary>
        /// This property can be changed at design time to control the name of the label that will be obtained for this control.
        /// </summary>
        [
        Category("Driver"),
        Description("The control will get this label from the driver")
        ]
        public string LabelName
        {
            get { return m_strLabelName; }
            set { m_strLabelName = value; }
        }

        #endregion

        #region IDriverControl Members

        /// <summary>
        /// This property can be changed at design time to control the name of the setting this control is bound to.
        /// </summary>
        [
        Category("Driver"),
        Description("The control's access will be mapped to this setting in the driver")
        ]
        public string SettingName
        {
            get { return m_strSettingName; }
            set { m_strSettingName = value; }
        }

        /// <summary>
        /// This property can be used to get the access that was reported with the setting this control is mapped to as well as
        /// setting the access of this control.  Once the running driver reports values this control is bound to, this property
        /// will be set and enabled and visible will be automatically changed accordingly.
        /// </summary>
        [
        Category("Driver"),
        Description("This is the access the driver reported for the setting this control is mapped to."),
        Browsable(false)
        ]
        public string Access
        {
            get { return m_strAccess; }
            set
            {
                // Work is done only when the access string actually changes, so repeated reports
                // of the same access do not toggle Enabled and Visible again.
                if (m_strAccess != value)
                {
                    m_strAccess = value;
                    // Both Enabled and Visible come from the single access string. Setting either
                    // property by hand lasts only until the driver next reports a different
                    // access.
                    Enabled = DriverControlManager.GetEnabled(m_strAccess);
                    Visible = DriverControlManager.GetVisible(m_strAccess);
                }
            }
        }

        /// <summary>
        /// This is the page to display when help is brought up while this tab is displayed.
        /// </summary>
        [
        Category("Driver"),
        Description("This is the help page to display when help is brought up on this tab.  This should be the name of the html file inside the chm file.")
        ]
        public string HelpContext
        {
            get { return m_strHelpContext; }
            set { m_strHelpContext = value; }
        }

        #endregion

        #region Implementation data members

        private string m_strSettingName;
        private string m_strAccess;
        private string m_strLabelName;
        private string m_strHelpContext;

        #endregion
    }
}
