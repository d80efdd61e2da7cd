using System;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;

namespace CommonControls.CheckBox
{
    public partial class BitmapCheckBox : System.Windows.Forms.CheckBox, IPresentationSeparated
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (this.m_ToolTip != null)
                {
                    this.m_ToolTip.RemoveAll();
                    this.m_ToolTip.Dispose();
                    this.m_ToolTip = null;
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
