/*
 * An ImageButton mapped to a driver setting. The access string the driver reports sets its Enabled
 * and Visible state. It names a tooltip for the driver to fill, but has no label name, so its
 * caption is not supplied by the driver.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Drawing=System.Drawing;

namespace Velneto.LorsaTix.UI.DriverForms
{
    public class DriverImageButton : ImageButton, IDriverControl, IDriverControlToolTip
    {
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
                // As in the other driver controls, Enabled and Visible are updated only on a
                // change of access; disabling the button also makes ImageButton switch to
                // ImageDisabled.
                if ( m_strAccess != value )
                {
                    m_strAccess = value;
                    Enabled = DriverControlManager.GetEnabled( m_strAccess );
                    Visible = DriverControlManager.GetVisible( m_strAccess );
                }
            }
        }

        [Category( "Driver" )]
        [Description( "The control will get this tool tip from the driver" )]
        public string ToolTipName
        {
            get
            {
                return m_strToolTipName;
            }
            set
            {
                m_strToolTipName = value;
            }
        }

        private String m_strSettingName;
        private String m_strAccess;
        private String m_strToolTipName;
    }
}
