/*
 * Design-time support for TabControlPanel. Initialize checks the component type. The Add Tab and
 * Remove Tab verbs create or destroy TabPages through the designer host and then raise component
 * changing and changed notifications for SelectedIndex, so the designer records the edit. Left
 * clicks on the control's own window are forwarded to PerformClick, so tabs can be switched
 * directly on the design surface. GetNewTabName finds the first unused name of the form tabPage
 * plus a number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;

namespace CommonControls.TabControlDesign
{
    /// <summary>
    /// Provides design-time support for the <b>TabControlPanel</b> control.
    /// </summary>
    public class TabControlDesigner : ControlDesigner
    {
        #region Constructors/Finalizer

        public TabControlDesigner()
        {
        }

        #endregion

        #region Initialization
        public override void Initialize(IComponent component)
        {
            this.m_TabControl = component as TabControlPanel;
            if(this.m_TabControl == null)
            {
                // On a wrong component type the error is shown and base.Initialize is skipped,
                // which leaves m_TabControl null.
                DisplayError(new ArgumentException("Tried to use the TabControlDesigner with a class that does not inherit from TabControl.", "component"));
                return;
            }

            base.Initialize (component);

            // Removal notifications are subscribed only when the host provides the change service.
            IComponentChangeService cs = (IComponentChangeService) GetService(typeof(IComponentChangeService));
            if(cs != null)
            {
                cs.ComponentRemoved += new ComponentEventHandler(this.ComponentRemoved);
            }
        }
        #endregion

        #region Properties
        public override DesignerVerbCollection Verbs
        {
            get
            {
                // The verbs are built once, on first request, and reused afterwards.
                if(this.m_DesignerVerbCollection == null)
                {
                    this.m_DesignerVerbCollection = new DesignerVerbCollection();
                    this.m_DesignerVerbCollection.Add(new DesignerVerb("Add Tab", new EventHandler(this.AddTab)));
                    this.m_DesignerVerbCollection.Add(new DesignerVerb("Remove Tab", new EventHandler(this.RemoveTab)));
                }
                return this.m_DesignerVerbCollection;
            }
        }
        #endregion
        #region WndProc

        // This captures the mouse clicks on the control. This is what enables us to click on the tabs rather than
        // force the user to change tabs using the property grid.

        private const int WM_LBUTTONDOWN = 0x0201;
        /// <summary>
        /// Win32 message ids for left-button down and left-button double-click.
        /// </summary>
        private const int WM_LBUTTONDBLCLK = 0x0203;

        protected override void WndProc(ref Message m)
        {
            try
            {
                // Created is checked first so that Handle is not read before the window exists.
                // Messages for other windows pass straight through.
                if (this.m_TabControl.Created && (m.HWnd == this.m_TabControl.Handle))
                {
                    if (m.Msg == WM_LBUTTONDOWN)
                    {
                        IntPtr point = m.LParam;
                        // LParam packs client coordinates; the Point(int) constructor takes x from
                        // the low 16 bits and y from the high 16 bits.
                        Point p = new Point(point.ToInt32());
                        this.m_TabControl.PerformClick(p);
                    }
                    else if (m.Msg == WM_LBUTTONDBLCLK)
                    {
                        Point p = new Point(m.LParam.ToInt32());
                        this.m_TabControl.PerformClick(p);
                    }
                }
            }
            finally
            {
                // The finally block makes the default designer processing run even when
                // PerformClick throws.
                base.WndProc(ref m);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// This empty override means the designer's default action does nothing for this control.
        /// </summary>
        public override void DoDefaultAction()
        {

        }
        #endregion

        #region Event Handlers

        private void ComponentRemoved(object sender, ComponentEventArgs cea)
        {
        }

        private void AddTab(object sender, EventArgs ea)
        {
            IDesignerHost host = (IDesignerHost) GetService(typeof(IDesignerHost));
            if(host != null)
            {
                int initialSelectedIndex = this.m_TabControl.SelectedIndex;

                // Creating the page through the host sites it in the design container and gives it
                // a generated Name, which is then copied to Text.
                TabPages tabPage = host.CreateComponent(typeof(TabPages)) as TabPages;
                tabPage.Text = tabPage.Name;

                this.m_TabControl.Controls.Add(tabPage);
                // Changing and changed are raised after the page is added so the designer sees the
                // selection move from the old index to the new one.
                RaiseComponentChanging(TypeDescriptor.GetProperties(this.Control)["SelectedIndex"]);
                RaiseComponentChanged(TypeDescriptor.GetProperties(this.Control)["SelectedIndex"], initialSelectedIndex, this.m_TabControl.SelectedIndex);
            }
        }

        private void RemoveTab(object sender, EventArgs ea)
        {
            IDesignerHost host = (IDesignerHost) GetService(typeof(IDesignerHost));
            if(host != null)
            {
                int initialSelectedIndex = this.m_TabControl.SelectedIndex;
                // -1 means no tab is selected, so nothing is removed.
                if(initialSelectedIndex > -1)
                {
                    TabPages page = this.m_TabControl.SelectedTab;
                    this.m_TabControl.Controls.Remove(page);
                    // The page is removed from the control first and then destroyed through the
                    // host, so it also leaves the design container.
                    host.DestroyComponent(page);
                    RaiseComponentChanging(TypeDescriptor.GetProperties(this.Control)["SelectedIndex"]);
                    // The new SelectedIndex is reported as 0 rather than read back from the
                    // control.
                    RaiseComponentChanged(TypeDescriptor.GetProperties(this.Control)["SelectedIndex"], initialSelectedIndex, 0);
                }
            }
        }
        #endregion

        #region Helpers

        private String GetNewTabName()
        {
            int nNextTabNumber = 1;

            // Collect all existing tab names.
            System.Collections.Hashtable tabNames = new System.Collections.Hashtable(this.m_TabControl.Controls.Count);
            foreach(Control c in this.m_TabControl.Controls)
            {
                // Only the keys matter; the values stay null.
                tabNames[c.Name] = null;
            }

            while(tabNames.ContainsKey("tabPage" + nNextTabNumber)) nNextTabNumber++;
            // For example, with tabPage1 and tabPage2 present the loop stops at 3 and returns
            // tabPage3.
            return "tabPage" + nNextTabNumber;
        }
        #endregion

        private DesignerVerbCollection m_DesignerVerbCollection;
        private TabControlPanel m_TabControl;
    }
}
