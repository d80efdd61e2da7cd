/*
 * Event data carrying one boolean, fixed at construction and readable through Flag.
 */
using System;

namespace Inkjet.Core
{
    public class BoolFlagEventArgs : EventArgs
    {
        private bool m_Flag;

        public BoolFlagEventArgs(bool flag)
        {
            m_Flag = flag;
        }

        public bool Flag
        {
            get { return m_Flag; }
        }
    }
}
