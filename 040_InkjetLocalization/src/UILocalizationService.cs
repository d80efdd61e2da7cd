/*
 * Localizes Windows Forms control trees by expanding references in each control's Text, first
 * through ProductResourceService and then through ProductConfigService. Localize does a single
 * pass. Monitor also hooks every control in the tree, so added children are localized and hooked,
 * text changes are resolved again, and removed or disposed controls are unhooked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;

using Inkjet.Configuration;

namespace Inkjet.Localization
{
    /// <summary>
    /// Defines a UI localization service for application.
    /// </summary>
    public class UILocalizationService
    {
        #region Constructors

        public UILocalizationService() { }

        #endregion

        #region Instance

        private static readonly UILocalizationService m_Instance = new UILocalizationService();

        /// <summary>
        /// Gets a localization service instance.
        /// </summary>
        public static UILocalizationService Instance
        {
            get { return m_Instance; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Localizes the control and monitors it's child control so it's localized when new controls get added to the parent.
        /// </summary>
        /// <param name="control"></param>
        public void Monitor(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            // Localize it first
            this.LocalizeControl(control);

            // Then subscribe events
            this.SubscribeEvents(control);
        }

        /// <summary>
        /// Localizes form's child controls.
        /// </summary>
        /// <param name="control"></param>
        public void Localize(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            this.LocalizeControl(control);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Walks the tree breadth-first: a control's children are queued before the control is
        /// localized, so each parent is done before its children. The children are copied out of
        /// the live Controls collection before they are queued.
        /// </summary>
        private void LocalizeControl(Control control)
        {
            if (control == null)
            {
                return;
            }

            Queue<Control> Controls = new Queue<Control>();
            Controls.Enqueue(control);

            while (Controls.Count != 0)
            {
                Control curControl = Controls.Dequeue();
                ArrayList children = new ArrayList(curControl.Controls);

                foreach (Control child in children)
                {
                    Controls.Enqueue(child);
                }
                LocalizeControlOnly(curControl);
            }
        }

        /// <summary>
        /// References are expanded in two passes, product resources first and then configuration
        /// values. On a monitored control, assigning Text can raise TextChanged and re-enter here
        /// with the already resolved text. Any exception is swallowed so one control cannot stop
        /// the walk.
        /// </summary>
        private void LocalizeControlOnly(Control control)
        {
            if (control == null)
            {
                return;
            }

            try
            {
                string text = control.Text;
                text = ProductResourceService.Instance.ResolveString(text);
                text = ProductConfigService.Instance.ResolveString(text);
                control.Text = text;
            }
            catch (System.Exception)
            {
                
            }
        }

        /// <summary>
        /// Removing each handler before adding it keeps a single subscription per event, even when
        /// a control is subscribed again, e.g. by Monitor and then by a ControlAdded from its
        /// parent. Recurses depth-first over the current children.
        /// </summary>
        private void SubscribeEvents(Control control)
        {
            if (control == null)
            {
                return;
            }

            control.ControlAdded -= new ControlEventHandler(this.OnChildControlAdded);
            control.ControlAdded += new ControlEventHandler(this.OnChildControlAdded);

            control.ControlRemoved -= new ControlEventHandler(OnChildControlRemoved);
            control.ControlRemoved += new ControlEventHandler(OnChildControlRemoved);
            
            control.Disposed -= new EventHandler(this.OnControlDisposed);
            control.Disposed += new EventHandler(this.OnControlDisposed);

            control.TextChanged -= new EventHandler(this.OnControlTextChanged);
            control.TextChanged += new EventHandler(this.OnControlTextChanged);

            ArrayList children = new ArrayList(control.Controls);

            foreach (Control child in children)
            {
                this.SubscribeEvents(child);
            }
        }

        /// <summary>
        /// Unhooks the whole subtree, so a removed control's descendants are no longer localized on
        /// text changes or additions.
        /// </summary>
        private void UnsubscribeEvents(Control control)
        {
            if (control == null)
            {
                return;
            }

            control.ControlAdded -= new ControlEventHandler(OnChildControlAdded);

            control.Disposed -= new EventHandler(OnControlDisposed);

            control.TextChanged -= new EventHandler(OnControlTextChanged);

            control.ControlRemoved -= new ControlEventHandler(OnChildControlRemoved);

            ArrayList children = new ArrayList(control.Controls);

            foreach (Control child in children)
            {
                this.UnsubscribeEvents(child);
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Fires on a monitored parent. The new control and its whole subtree are localized and
        /// hooked, so controls added later at any depth stay covered.
        /// </summary>
        private void OnChildControlAdded(Object sender, ControlEventArgs e)
        {
            Control newControl = e.Control;

            // Localize it.
            this.LocalizeControl(newControl);

            // Subscribe for the newly added control
            this.SubscribeEvents(newControl);
        }

        private void OnControlDisposed(Object sender, EventArgs e)
        {
            Control disposedControl = sender as Control;
            if (disposedControl == null)
            {
                return;
            }

            // Unsubscribe the events.
            this.UnsubscribeEvents(disposedControl);
        }
        /// <summary>
        /// Only the removed control's subtree is unhooked; if it is added back to a monitored
        /// parent, OnChildControlAdded hooks it again.
        /// </summary>
        private void OnChildControlRemoved(Object sender, ControlEventArgs e)
        {
            Control disposedControl = e.Control;

            // Unsubscribe the events.
            this.UnsubscribeEvents(disposedControl);
        }
        /// <summary>
        /// Handles Text changes made after the first pass, e.g. code assigning a string that
        /// contains &lt;&lt;Name&gt;&gt; references.
        /// </summary>
        private void OnControlTextChanged(Object sender, EventArgs e)
        {
            Control changedControl = sender as Control;
            if (changedControl == null)
            {
                return;
            }

            // Localize control.
            this.LocalizeControlOnly(changedControl);
        }

        #endregion
    }
}
