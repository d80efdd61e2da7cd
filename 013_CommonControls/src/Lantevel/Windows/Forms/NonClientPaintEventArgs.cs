using System;
using System.Drawing;

namespace Lantevel.Windows.Forms
{
    /// <summary>
    /// Provides data for <see cref="NonClientFormExtender.NonClientPaint"/> event.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    public class NonClientPaintEventArgs : EventArgs
    {
        private Rectangle _bounds;
        /// <summary>
        /// The clip region is kept as passed and is not copied or disposed here.
        /// </summary>
        private Region _clipRegion;
        private Graphics _graphics;

        /// <summary>
        /// Initializes a new instance of the <see cref="NonClientPaintEventArgs"/> class.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="clipRegion">The clip region.</param>
        public NonClientPaintEventArgs(Graphics g, Rectangle bounds, Region clipRegion)
        {
            _graphics = g;
            _bounds = bounds;
            _clipRegion = clipRegion;
        }

        /// <summary>
        /// Gets the bounds.
        /// </summary>
        /// <value>The bounds.</value>
        public Rectangle Bounds
        {
            get { return _bounds; }
        }
        /// <summary>
        /// Gets the clip region.
        /// </summary>
        /// <value>The clip region.</value>
        public Region ClipRegion
        {
            get { return _clipRegion; }
        }
        /// <summary>
        /// Gets the graphics.
        /// </summary>
        /// <value>The graphics.</value>
        public Graphics Graphics
        {
            get { return _graphics; }
        }
    }
}
