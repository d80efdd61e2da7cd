/*
 * Adds two design-time verbs to CollapsiblePanelControl: one creates a CollapsiblePanel through
 * the designer host, the other removes the control's expanded panel. Initialize must run first,
 * because it stores the designed control in m_Owner, and both verb handlers work on m_Owner.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;


namespace CommonControls.Panel
{
    public class CollapsiblePanelControlDesigner : System.Windows.Forms.Design.ScrollableControlDesigner
    {
        private CollapsiblePanelControl m_Owner;
        /// <summary>
        /// Built on the first read of Verbs and then cached, so every later call returns the same
        /// two verbs.
        /// </summary>
        private DesignerVerbCollection m_DesignerVerbCollection;

        public override DesignerVerbCollection Verbs
        {
            get
            {
                if (m_DesignerVerbCollection == null)
                {
                    m_DesignerVerbCollection = new DesignerVerbCollection();

                    m_DesignerVerbCollection.Add(
                        new DesignerVerb("Add Panel", new EventHandler(AddPanel)));

                    m_DesignerVerbCollection.Add(
                        new DesignerVerb("Remove Panel", new EventHandler(RemovePanel)));
                }

                return m_DesignerVerbCollection;
            }
        }

        public override void Initialize(IComponent component)
        {
            // A component of any other type gives null here; the error is reported, and
            // initialization still goes on to the base class.
            m_Owner = component as CollapsiblePanelControl;

            if (m_Owner == null)
            {
                string msg = "You attempted to use a CollapsiblePanelControlDesigner " +
                    "with a class that does not inherit from CollapsiblePanelControl.";
                System.Exception ex = new Exception(msg);
                DisplayError(ex);
            }

            base.Initialize(component);
        }

        private void AddPanel(object sender, EventArgs ea)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

            if (host == null)
            {
                return;
            }

            // The panel is created through the host rather than with new, so it gets a site and a
            // name from the designer, and the next line copies that name into its caption.
            CollapsiblePanel panel = host.CreateComponent(typeof(CollapsiblePanel)) as CollapsiblePanel;

            if (panel == null)
            {
                return;
            }

            panel.Text = panel.Name;
            m_Owner.Controls.Add(panel);
        }

        private void RemovePanel(object sender, EventArgs ea)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

            if (host == null)
            {
                return;
            }

            // Only the currently expanded panel is removed; when none is expanded, the verb does
            // nothing.
            CollapsiblePanel panel = m_Owner.ExpandedPanel;

            if (panel == null)
            {
                return;
            }

            // The panel is taken out of the owner's controls before the host destroys the
            // component.
            m_Owner.Controls.Remove(panel);
            host.DestroyComponent(panel);
        }
    }
}
