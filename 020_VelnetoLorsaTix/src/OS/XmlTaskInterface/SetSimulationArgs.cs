using System.Collections;

using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// Arguments for setting simulation values.
    /// </summary>
    public class SetSimulationArgs
    {
		private		ArrayList	m_arraylistSimulationItems;

        public SetSimulationArgs() {}

        /// <summary>
        /// ToArgs Method.  Converts the hardcoded stuff in this object to
        /// a generic ArrayList of arguments(name/value pairs)
        /// </summary>
        /// <returns>ArrayList where each item is an
        /// Argument object that has a name and
        /// a value(an Option array) property</returns>
        public ArrayList ToArgs()
        {
			ArrayList arraylistArgs = new ArrayList();
            // A null list sends no arguments; items keep their order and duplicates are kept.
            if (m_arraylistSimulationItems != null)
			{
				// Each element must be a ValueItem; its ID becomes the argument name, so names and
				// values are passed on with no check.
				foreach(ValueItem ValueItem in m_arraylistSimulationItems)
				{
					Argument arg = new Argument();
					arg.Name = ValueItem.ID;
					arg.Value = ValueItem.Value;
					arraylistArgs.Add(arg);
				}
			}
			return arraylistArgs;
        }	// end ToArgs() method

        public ArrayList SimulationItems
        {
            get {return m_arraylistSimulationItems; }
            set {m_arraylistSimulationItems = value; }
        }
    }	// end SetSimulationArgs class
}	// end namespace Velneto.LorsaTix.OS.XmlTaskInterface
