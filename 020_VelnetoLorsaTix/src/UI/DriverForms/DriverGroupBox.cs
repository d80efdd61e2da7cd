/*
 * A group box that the driver can label and enable or hide. It takes its caption from a driver
 * label item through SetLabel. It maps to a driver setting whose reported access string decides
 * Enabled and Visible.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;

namespace Velneto.LorsaTix.UI.DriverForms
{
    public class DriverGroupBox : GroupBox, IDriverControlLabel, IDriverControl
    {
        [Category( "Driver" )]
        [Description( "The control will get this label from the driver" )]
        public string LabelName
        {
            get
            {
                return m_strLabelName;
            }
            set
            {
                m_strLabelName = value;
            }
        }

        [Category( "Driver" )]
        [Description( "The control's access will be mapped to this setting in the driver" )]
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

        [Browsable( false )]
        [Category( "Driver" )]
        [Description( "This is the access the driver reported for the setting this control is mapped to." )]
        public String Access
        {
            get
            {
                return m_strAccess;
            }
            set
            {
                // Enabled and Visible are recomputed only when the access string actually changes;
                // setting the same value again leaves manual changes to either property untouched.
                if ( m_strAccess != value )
                {
                    m_strAccess = value;
                    Enabled = DriverControlManager.GetEnabled( m_strAccess );
                    Visible = DriverControlManager.GetVisible( m_strAccess );
                }
            }
        }

        /// <summary>
        /// Rejects a null label item with ArgumentNullException after logging; otherwise the label
        /// text becomes the group box caption.
        /// </summary>
        public void SetLabel( LabelItem a_labelitem )
        {
            if ( a_labelitem == null )
            {
                Log.WriteMessage( "Null argument: a_labelitem" );
                throw new ArgumentNullException();
            }
            Text = a_labelitem.Text;
        }

        private String m_strSettingName;
        private String m_strAccess;
        private String m_strLabelName;
    }
}
