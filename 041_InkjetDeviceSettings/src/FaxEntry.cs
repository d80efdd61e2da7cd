/*
 * Holds one fax contact: a display name, a number and an optional quick-dial slot. The name
 * defaults to empty and is the only text ToString returns.
 */
using System;

namespace Inkjet.DeviceSettings
{
    public class FaxEntry
    {
        private string m_Name = String.Empty;
        private string m_FaxNumber = String.Empty;
        private QuickDialValue m_QuickDialLocation;

        public FaxEntry()
        {
            // New entries start unassigned rather than on slot A, which has value 0.
            m_QuickDialLocation = QuickDialValue.None;
        }

        public override string ToString()
        {
            return m_Name;
        }

        /// <summary>
        /// Slots A to J have values 0 to 9 and None is 10. Each alias takes the value of its slot,
        /// so Location_3 == D and Unset == None compare equal.
        /// </summary>
        public enum QuickDialValue
        {
            A = 0, B, C, D, E, F, G, H, I, J, None,

            // Other names callers use for the same slots.
            Location_0 = A, Location_1 = B, Location_2 = C, Location_3 = D, Location_4 = E,
            Location_5 = F, Location_6 = G, Location_7 = H, Location_8 = I, Location_9 = J,
            Location_None = None, Unset = None
        };
        public string Name
        {
            get { return m_Name;}
            set{ m_Name = value;}
        }
        public string FaxNumber
        {
            get { return m_FaxNumber;}
            set { m_FaxNumber = value; }
        }
        public QuickDialValue QuickDialLocation
        {
            get { return m_QuickDialLocation;}
            set{ m_QuickDialLocation = value;}
        }
    }
}
