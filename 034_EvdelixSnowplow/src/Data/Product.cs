using System;
using System.Collections.Generic;
using Evdelix.Utilities;

namespace Evdelix.Snowplow.Data
{
    /// <summary>
    /// The product of the manifest: its components, the printer drivers, hardware IDs and file
    /// prefixes (each with its printer series) the policies clean up.
    /// </summary>
    public class Product : Element
    {
        private List<Element> _elements = new List<Element>();
        private readonly PropertyKeyValue _properties = new PropertyKeyValue();
        private readonly List<string> _printerDriverList = new List<string>();
        private readonly Dictionary<string, string> _driverSeriesCollection = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _hidList = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _prefixesList = new Dictionary<string, string>();
        private readonly List<string> _formsList = new List<string>();

        public List<Element> Elements
        {
            get { return _elements; }
            set { _elements = value; }
        }

        public PropertyKeyValue Properties
        {
            get { return _properties; }
        }

        public List<string> PrinterDriverList
        {
            get { return _printerDriverList; }
        }

        public Dictionary<string, string> DriverSeriesCollection
        {
            get { return _driverSeriesCollection; }
        }

        public Dictionary<string, string> HIDList
        {
            get { return _hidList; }
        }

        public Dictionary<string, string> PrefixesList
        {
            get { return _prefixesList; }
        }

        public List<string> FormsList
        {
            get { return _formsList; }
        }

        /// <summary>
        /// Runs the components in priority order; Abort stops at once.
        /// </summary>
        public override SNErrcode Snowplow()
        {
            SNErrcode ret = SNErrcode.None;
            _elements.Sort(delegate(Element c1, Element c2)
            {
                return Int32.Parse(c1.Priority).CompareTo(Int32.Parse(c2.Priority));
            });

            int totalActions = 0;
            foreach (Element ele in _elements)
            {
                Component component = ele as Component;
                if (component != null)
                {
                    totalActions += component.TotalActions;
                }
            }
            SnowplowContext.Default.TotalActions = totalActions;

            for (int i = 0; i < _elements.Count; i++)
            {
                SnowplowContext.Default.Root.OnSnowplowProgress(this,
                    new SnowplowProgressEventArgs(SnowplowProgressType.Component, _elements.Count, i));
                ret = _elements[i].Snowplow();
                if (ret == SNErrcode.Abort)
                {
                    Logger.WriteInfo(this, "Snowplow aborted.");
                    return ret;
                }
            }
            return ret;
        }

        public override void Add(Element ele)
        {
            _elements.Add(ele);
        }

        public override bool Remove(Element ele)
        {
            return _elements.Remove(ele);
        }

        public override string ToString()
        {
            return "Snowplow_Product";
        }
    }
}
