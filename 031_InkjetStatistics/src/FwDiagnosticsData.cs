using System.Collections.Generic;

namespace Inkjet.Statistics
{
    /// <summary>
    /// Both maps are sorted by key, so fields are listed in ordinal key order, not in the order
    /// they were added.
    /// </summary>
    public class FwDiagnosticsData
    {
        /// <summary>
        /// Initialize a new instance of <c>FwDiagnosticsData</c>
        /// </summary>
        public FwDiagnosticsData()
        {
            HeaderFields = new SortedDictionary<string, string>();
            DataFields = new SortedDictionary<string, string>();
        }

        /// <summary>
        /// Gets the diagnostics data fields that consitutes the headers in the request that sends to the web server.
        /// </summary>
        public IDictionary<string, string> HeaderFields
        { get; private set; }

        /// <summary>
        /// Gets the diagnostics data fields that consitutes the body in the request that sends to the web server.
        /// </summary>
        public IDictionary<string, string> DataFields
        { get; private set; }
    }
}
