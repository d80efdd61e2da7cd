using System;
using System.Windows.Forms;
using System.ComponentModel;

using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;

namespace Velneto.LorsaTix.UI.DriverForms
{
    /// <summary>
    ///  Class that formats the drop down list to only allow one selection at a time.
    ///  The current selection is shown by a check beside it.
    /// </summary>
    public class DriverToolStripDropDownButton:ToolStripDropDownButton , IDriverControlEnum, IDriverControlToolTip
    {
		#region IDriverControlEnum Members

        /// <summary>
        /// This method is the main method used to initialize and populate the drop
        /// down menu with raw values.
        /// The user does not have to set this up at design time of the GUI.  
        /// This should be called when receiving the initial data from the OsInterface.
        /// At that point the menu is initalized to show the current value.
        /// </summary>
        /// <param name="a_enumitem">EnumItem returned at Driver initialaization</param>
        /// <returns>void</returns>
        /// <exception cref="ArgumentNullException">thrown if a_enumitem is null</exception>
        public void Init(EnumItem a_enumitem)
        {
            // The null check comes first so a bad call leaves the existing menu untouched.
            if (a_enumitem == null)
            {
                Log.WriteMessage("Null argument: a_enumitem");
                throw new ArgumentNullException();
            }
            // A mismatched enum item is ignored, so the menu keeps its previous options.
            if (a_enumitem.ID != SettingName)
            {
                Log.WriteDebugMessage("Value " + a_enumitem.ID + " is not for control " + Name);
                return;
            }
            // The menu is rebuilt from scratch on every Init. Items added at design time are
            // discarded.
            DropDownItems.Clear();
            foreach (ValueItem vi in a_enumitem.Options)
            {
                ToolStripMenuItem tsmi = new ToolStripMenuItem();
                tsmi.Text = vi.Text;
                // Each item's Name holds the raw driver value and Text holds the display string.
                // SetValue and the click handler both match on Name, so two options with the same
                // value cannot be told apart.
                tsmi.Name = vi.Value;
                DropDownItems.Add(tsmi);
            }
            // Clearing m_strLast forces the next SetValue to place the check mark on the new
            // items, even if the value has not changed.
            m_strLast = null;
        }

		#endregion

        #region IDriverControlValue Members

        /// <summary>
        /// This method is called by DriverForm when ValueItems are found from GetValues() with ID matching
        /// the control's SettingName property. This method sets the check of the menu item with matching a_valueitem.Valuel
        /// </summary>
        /// <param name="a_valueitem">This is what the driver UI thinks the control value should be</param>
        /// <returns>void</returns>
        /// <exception cref="ArgumentNullException">thrown if a_valueitem is null</exception>
        public void SetValue(ValueItem a_valueitem)
        {
            if (a_valueitem == null)
            {
                Log.WriteMessage("Null argument: a_valueitem");
                throw new ArgumentNullException();
            }
            if (a_valueitem.ID != SettingName)
            {
                Log.WriteDebugMessage("Value " + a_valueitem.ID + " is not for control " + Name);
                return;
            }
            string str = a_valueitem.Value;
            // The check marks are recomputed only when the driver value changes.
            if (m_strLast != str)
            {
                // The loop casts every entry to ToolStripMenuItem, so the drop-down must contain
                // only the items Init creates.
                foreach (ToolStripMenuItem tsi in DropDownItems)
                {
                    // Every item is unchecked first, so at most one item is checked. A value
                    // matching no option leaves all items unchecked.
                    tsi.Checked = false;
                    if (tsi.Name == str)
                        tsi.Checked = true;
                }   
                m_strLast = str;
            }
        }


        /// <summary>
        /// This property can be changed at design time to control the setting name this control is bound to.
        /// </summary>
        [
        Category("Driver"),
        Description("The control will be mapped to this setting in the driver")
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
                if (m_strAccess != value)
                {
                    m_strAccess = value;
                    Enabled = DriverControlManager.GetEnabled(m_strAccess);
                    Visible = DriverControlManager.GetVisible(m_strAccess);
                }
            }
        }

        #endregion

		#region IDriverControlToolTip Members

        /// <summary>
        /// This property can be set at design time to control the name of the tooltip 
        /// that will be obtained for this control.
        /// </summary>
        [
        Category("Driver"),
        Description("The control will get this tool tip from the driver")
        ]
        public string ToolTipName
        {
            get { return m_strToolTipName; }
            set { m_strToolTipName = value; }
        }

		#endregion

		#region New SettingChanged event

        /// <summary>
        /// This event is raised when the user makes a change to the control.  This is 
        /// raised only when the value of the setting changes.
        /// </summary>
        [Category("Driver"), Description("This event will be raised when the value for this setting has changed.")]
        public event SettingChangedEventHandler SettingChanged;

        /// <summary>
        /// Raises the SettingChanged event with the event arguments passed in.
        /// </summary>
        /// <param name="a_settingchangedeventargs">SettingChanged event arguments</param>
        /// <exception cref="ArgumentNullException">thrown if a_settingchangedeventargs is null</exception>
        protected virtual void OnSettingChanged(SettingChangedEventArgs a_settingchangedeventargs)
        {
            if (a_settingchangedeventargs == null)
            {
                Log.WriteMessage("Null argument: a_settingchangedeventargs");
                throw new ArgumentNullException();
            }
            if (SettingChanged != null)
                SettingChanged(this, a_settingchangedeventargs);
        }

		#endregion

        #region Control event handlers

        /// <summary>
        /// This function calls the setting changed event.  If the new item clicked has the 
        /// same name as the one previously saved then we exit. (already handled) If a new
        /// item is clicked we call the setting changed event.
        /// </summary>
        /// <param name="a_toolstripitemclickedeventargs">holds the clicked item</param>
        protected override void OnDropDownItemClicked(ToolStripItemClickedEventArgs a_toolstripitemclickedeventargs)
        {
            base.OnDropDownItemClicked(a_toolstripitemclickedeventargs);
            string str = a_toolstripitemclickedeventargs.ClickedItem.Name;
            // Clicking the option that is already current raises nothing. m_strLast is not updated
            // here, so the check mark moves only once the driver sends the value back through
            // SetValue.
            if (m_strLast == str)
                return;
            OnSettingChanged(new SettingChangedEventArgs(SettingName, str));
        }

        #endregion

        #region Implementation data members

        private string m_strSettingName;
        private string m_strAccess;
        private string m_strLast;
        private string m_strToolTipName;

        #endregion
    }
}
