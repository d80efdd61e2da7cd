using System;
using System.ComponentModel;
using System.Windows.Forms;

using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;


namespace Velneto.LorsaTix.UI.DriverForms
{
    /// <summary>ComboBox control used on driver forms.</summary>
    public class DriverDropList : ComboBox, IDriverControlEnum, IDriverControlValue, IDriverControl
    {
        private string m_strSettingName;
        private string m_strAccess;
        private string m_strLast;
        private bool m_blBinding;

        /// <summary>Constructor</summary>
        public DriverDropList()
        {
            // DropDownList stops free text entry, so SelectedValue can only ever be one of the
            // driver's options.
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>initializes the driverdroplist</summary>
        /// <param name="a_enumitem">new enum setting</param>
        public void Init(EnumItem a_enumitem)
        {
            if (a_enumitem == null)
            {
                Log.WriteMessage("Null argument: a_enumitem");
                throw new ArgumentNullException();
            }

            // The manager already filters by name, but the check is repeated so that a direct
            // caller cannot load another setting's options.
            if (a_enumitem.ID != SettingName)
            {
                Log.WriteDebugMessage("Value " + a_enumitem.ID + " is not for control " + Name);
                return;
            }

            // An empty or missing option list unbinds the control; after that, SetValue ignores
            // values until options arrive.
            if ((a_enumitem.Options == null) || (a_enumitem.Options.Count == 0))
            {
                Log.WriteDebugMessage("No options reported for " + SettingName);
                DataSource = null;
            }
            else
            {
                m_blBinding = true;
                try
                {
                    DataSource = a_enumitem.Options;
                    DisplayMember = "Text";
                    ValueMember = "Value";
                }
                finally
                {
                    m_blBinding = false;
                }
                // Sizing the drop-down to the option count shows every option without scrolling.
                MaxDropDownItems = Math.Min(a_enumitem.Options.Count, 100);
            }

            // Rebinding DataSource can change the selection and raise OnSelectedValueChanged.
            // Clearing m_strLast afterwards makes sure the next SetValue is applied even if it
            // equals the previous value.
            m_strLast = null;
        }

        /// <summary>initializes the value of this control</summary>
        /// <param name="a_valueitem">value of this control</param>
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

            if (DataSource == null)
            {
                Log.WriteDebugMessage("Unable to set value for " + SettingName + " because there are no options");
                return;
            }

            string strValue = a_valueitem.Value;

            // Skipping an unchanged value avoids setting SelectedValue again. When the value is
            // set, m_strLast is updated before SelectedValue, so the change
            // made in code raises no SettingChanged.
            if (m_strLast != strValue)
            {
                m_strLast = strValue;
                SelectedValue = strValue;
            }
        }

        /// <summary>Protected method used to raise an SettingChanged event</summary>
        /// <param name="a_settingchangedeventargs">Arguments for the SettingChanged event</param>
        protected virtual void OnSettingChanged(SettingChangedEventArgs a_settingchangedeventargs)
        {
            if (a_settingchangedeventargs == null)
            {
                Log.WriteMessage("Null argument: a_settingchangedeventargs");
                throw new ArgumentNullException();
            }

            // The handler is called without a local copy, so it is read twice; a handler removed
            // on another thread between the check and the call would make this throw.
            if (SettingChanged != null)
            {
                SettingChanged(this, a_settingchangedeventargs);
            }
        }

        /// <summary>Handler for the Control class SelectedValueChanged event</summary>
        /// <param name="a_eventargs"></param>
        protected override void OnSelectedValueChanged(EventArgs a_eventargs)
        {
            base.OnSelectedValueChanged(a_eventargs);

            // A null selection, such as during rebinding or when no item matches, raises no event.
            // Neither does a selection made while the options are being bound.
            if ((SelectedValue == null) || m_blBinding)
            {
                return;
            }

            string strSelectedValue = SelectedValue.ToString();

            // m_strLast is shared with SetValue, which keeps values pushed from the driver from
            // being echoed back as user changes. Only a selection that differs from the last known
            // value reaches the event.
            if (m_strLast == strSelectedValue)
            {
                return;
            }

            m_strLast = strSelectedValue;

            OnSettingChanged(new SettingChangedEventArgs(SettingName, strSelectedValue));
        }

        /// <summary>Event raised when the ui value is changed on the driver form TWAIN
        /// operation this reports the value.</summary>
        [Description("This event will be raised when the value for this setting has changed.")]
        [Category("Driver")]
        public event SettingChangedEventHandler SettingChanged;

        /// <summary>The name of the setting that this control is mapped to in the Twain Driver.</summary>
        [Category("Driver"), Description("The control will be mapped to this setting in the driver")]
        public string SettingName
        {
            get
            {
                return m_strSettingName;
            }
            set
            {
                m_strSettingName = value;
            }
        }

        /// <summary>This is the access that the driver reported for the setting that this control is mapped to.</summary>
        [Category("Driver"), Browsable(false), Description("This is the access the driver reported for the setting this control is mapped to.")]
        public string Access
        {
            get
            {
                return m_strAccess;
            }
            set
            {
                // Enabled and Visible are only recalculated when the access string actually
                // changes.
                if (m_strAccess != value)
                {
                    m_strAccess = value;
                    Enabled = DriverControlManager.GetEnabled(m_strAccess);
                    Visible = DriverControlManager.GetVisible(m_strAccess);
                }
            }
        }
    }
}
