/*
 * Design-time designer for TabPages. Initialize keeps the page being designed, and
 * OnPaintAdornments outlines it with a dashed rectangle. PreFilterProperties replaces the page's
 * Text property descriptor with one bound to this designer's Text, so edits from the property grid
 * go through the setter. That setter writes the text to the page and then nudges the owning
 * TabControlPanel to run its SelectedIndex logic again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace CommonControls.TabControlDesign
{
    public class TabPageDesigner : System.Windows.Forms.Design.ScrollableControlDesigner
    {
        /// <summary>
        /// Page being designed; it stays null when Initialize was given a component that is not
        /// TabPages.
        /// </summary>
        private TabPages ytp;
        public string Text
        {
            get
            {
                return ytp.Text;
            }
            set
            {
                ytp.Text = value;

                //*** Notify user-code & designer that a change took place in the tabcontrol
                IComponentChangeService cs = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                if (cs != null)
                {
                    // Runs only when a change service is present and the page's parent is a
                    // TabControlPanel.
                    TabControlPanel owner = ytp.Parent as TabControlPanel;
                    if (owner != null)
                    {
                        // Assigning SelectedIndex to its own value keeps the selection the same
                        // but runs the panel's setter again.
                        owner.SelectedIndex = owner.SelectedIndex;
                    }
                }
            }
        }

        protected override void OnPaintAdornments(PaintEventArgs pea)
        {
            base.OnPaintAdornments(pea);
            using (Pen p = new Pen(SystemColors.ControlDark, 1.0f))
            {
                p.DashStyle = DashStyle.Dash;
                // The rectangle is 1 pixel smaller than the page in each dimension, so its right
                // and bottom edges stay within the drawable area.
                pea.Graphics.DrawRectangle(p, 0, 0, ytp.Width - 1, ytp.Height - 1);
            }
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            ytp = component as TabPages;
            if (ytp == null)
            {
                // The error is shown, but initialization still continues with base.Initialize.
                DisplayError(new Exception("You attempted to use a TabPageDesigner with a class that does not inherit from TabPage."));
            }
            base.Initialize(component);
        }

        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);

            // The new descriptor is created on the TabPageDesigner type from the existing Text
            // descriptor, so the property grid reads and writes this designer's Text.
            properties["Text"] = TypeDescriptor.CreateProperty(typeof(TabPageDesigner), (PropertyDescriptor)properties["Text"], new Attribute[0]);
        }
    }
}
