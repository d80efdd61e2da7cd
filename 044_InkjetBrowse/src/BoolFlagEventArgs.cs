/*
 * Event arguments that carry one read-only boolean flag, set once when the instance is
 * constructed.
 */
using System;


namespace Inkjet.Browse
{
    internal class BoolFlagEventArgs : EventArgs
    {
        private bool m_Flag = false;

        internal BoolFlagEventArgs(bool flag)
        {
            m_Flag = flag;
        }

        internal bool Flag
        {
            get { return m_Flag; }
        }
    }
}
