/*
 * Holds one printer model's names and group, plus an integer order used for sorting; only
 * ModelName and SeriesName can be changed after construction.
 */
using System;

namespace NetworkPrinterDiscovery
{
    public class ModelInfo : IComparable<ModelInfo>
    {
        private int m_Order = 0;
        private string m_ModelName;
        private string m_ShortName;
        private string m_Group;
        private string m_SeriesName;

        public ModelInfo(int order, string modelName, string shortName, string group)
        {
            this.m_Order = order;
            this.m_ModelName = modelName;
            this.m_SeriesName = shortName;
            this.m_Group = group;
        }

        /// <summary>
        /// Compares by order alone, so sorting puts order 1 before order 3 whatever the names are,
        /// and equal orders compare as 0.
        /// </summary>
        public int CompareTo(ModelInfo other)
        {
            return this.m_Order.CompareTo(other.m_Order);
        }

        public string ShortName
        {
            get { return this.m_ShortName; }
        }

        public string Group
        {
            get { return this.m_Group; }
        }

        public string ModelName
        {
            get { return this.m_ModelName; }
            set { this.m_ModelName = value; }
        }

        public string SeriesName
        {
            get { return this.m_SeriesName; }
            set { this.m_SeriesName = value; }
        }
    }
}
