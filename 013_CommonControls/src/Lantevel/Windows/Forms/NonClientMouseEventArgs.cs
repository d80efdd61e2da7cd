using System.Windows.Forms;

namespace Lantevel.Windows.Forms
{
    [System.Diagnostics.DebuggerStepThrough()]
    public class NonClientMouseEventArgs : MouseEventArgs
    {
        /// <summary>
        /// The hit-test code for the non-client area under the pointer.
        /// </summary>
        private int _hitTest;
        /// <summary>
        /// Handlers set this to mark the message as processed.
        /// </summary>
        private bool _handled;

        /// <summary>
        /// Initializes a new instance of the <see cref="NonClientMouseEventArgs"/> class.
        /// </summary>
        /// <param name="button">The button.</param>
        /// <param name="clicks">The clicks.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="delta">The delta.</param>
        /// <param name="hitTest">The hit test.</param>
        public NonClientMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta, int hitTest) :
            base(button, clicks, x, y, delta)
        {
            _hitTest = hitTest;
        }
        
        /// <summary>
        /// Gets or sets the hit test.
        /// </summary>
        /// <value>The hit test.</value>
        public int HitTest
        {
            get { return _hitTest; }
            set { _hitTest = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="NonClientMouseEventArgs"/> is handled.
        /// </summary>
        /// <value><c>true</c> if handled; otherwise, <c>false</c>.</value>
        public bool Handled
        {
            get { return _handled; }
            set { _handled = value; }
        }
    }
}
