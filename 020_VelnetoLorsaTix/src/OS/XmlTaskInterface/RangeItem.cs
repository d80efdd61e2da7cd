/*
 * Holds a numeric range (min, max, step and a disable value, all long and 0 by default) under a
 * string ID, with a compact text form for logging.
 */
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    public class RangeItem
    {
        private string m_strID = null;
        public string ID
        {
            get { return m_strID; }
            set { m_strID = value; }
        }

        private long m_lDisable = 0;
        public long Disable
        {
            get { return m_lDisable; }
            set { m_lDisable = value; }
        }

        private long m_lMin = 0;
        public long Min
        {
            get { return m_lMin; }
            set { m_lMin = value; }
        }

        private long m_lMax = 0;
        public long Max
        {
            get { return m_lMax; }
            set { m_lMax = value; }
        }

        private long m_lStep = 0;
        public long Step
        {
            get { return m_lStep; }
            set { m_lStep = value; }
        }

        public override string ToString()
        {
            // Fields appear as ID, Min, Max, Step, Disable, so Disable comes last, unlike in the
            // property order. For example, ID "x", Min 0, Max 10, Step 1 gives "{x,0,10,1,0}", and
            // a null ID prints as empty, "{,0,10,1,0}".
            return "{" + ID + "," + Min + "," + Max + "," + Step + "," + Disable + "}";
        }
    }
}
