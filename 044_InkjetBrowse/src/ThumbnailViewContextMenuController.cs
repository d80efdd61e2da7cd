/*
 * Shows a context menu over a thumbnail view when the right mouse button is released. Attach
 * subscribes to the view's MouseDown and MouseUp events, and Detach removes them. Both run under
 * m_ObjectLock and check the Attached flag, so repeated calls subscribe or unsubscribe only once.
 * The menu opens at the release point, given relative to the view.
 */
namespace Inkjet.Browse
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using CommonControls.ThumbnailViewer;

    internal class ThumbnailViewContextMenuController
    {
        readonly ContextMenuStrip m_ContextMenuStrip;
        readonly ThumbnailViewBase m_ThumbnailView;

        bool m_Attached;
        readonly object m_ObjectLock = new object();
        /// <summary>
        /// Holds the last right-button location. MouseUp overwrites it with the release point
        /// before the menu is shown.
        /// </summary>
        Point m_RightButtonDownLocation;

        public ThumbnailViewContextMenuController(ThumbnailViewBase thumbnailView,
            ContextMenuStrip menuStrip)
        {
            if (thumbnailView == null)
            {
                throw new ArgumentNullException("thumbnailView");
            }

            if (menuStrip == null)
            {
                throw new ArgumentNullException("menuStrip");
            }

            m_ThumbnailView = thumbnailView;
            m_ContextMenuStrip = menuStrip;
        }

        public ThumbnailViewBase ThumbnailView { get { return m_ThumbnailView; } }

        public ContextMenuStrip ContextMenuStrip { get { return m_ContextMenuStrip; } }

        /// <summary>
        /// Reads and writes take m_ObjectLock. Attach and Detach reach this while already holding
        /// the lock, which works because a C# lock can be re-entered by the same thread.
        /// </summary>
        public bool Attached
        {
            get
            {
                bool attached;
                lock (m_ObjectLock)
                {
                    attached = m_Attached;
                }

                return attached;
            }

            private set
            {
                lock (m_ObjectLock)
                {
                    m_Attached = value;
                }
            }
        }

        public void Attach()
        {
            lock (m_ObjectLock)
            {
                // A second Attach returns here, so one controller never adds its handlers to the
                // view twice.
                if (this.Attached)
                {
                    return;
                }

                m_ThumbnailView.MouseDown += this.m_ThumbnailView_MouseDown;
                m_ThumbnailView.MouseUp += this.m_ThumbnailView_MouseUp;

                this.Attached = true;
            }
        }

        public void Detach()
        {
            lock (m_ObjectLock)
            {
                // Detach without a prior Attach returns here, so no removal is attempted.
                if (!this.Attached)
                {
                    return;
                }

                m_ThumbnailView.MouseDown -= this.m_ThumbnailView_MouseDown;
                m_ThumbnailView.MouseUp -= this.m_ThumbnailView_MouseUp;

                this.Attached = false;
            }
        }

        private void m_ThumbnailView_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the right button is tracked, and other buttons are ignored.
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            this.m_RightButtonDownLocation = e.Location;
        }

        private void m_ThumbnailView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            this.m_RightButtonDownLocation = e.Location;

            // Passing the view as the owner control makes the location relative to the view rather
            // than the screen.
            m_ContextMenuStrip.Show(m_ThumbnailView, this.m_RightButtonDownLocation);
        }
    }
}
