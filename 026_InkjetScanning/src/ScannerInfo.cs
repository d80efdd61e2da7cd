/*
 * Holds what is known about one scanner: its name, version, supported resolutions as SizeF pairs,
 * platen size and whether automatic feed is supported. Setters are internal, so only code in this
 * assembly fills it in; until then the reference properties are null, PlatenSize is empty and
 * AutoFeedSupported is false.
 */
using System;
using System.Drawing;


namespace Inkjet.Scanning
{
    public class ScannerInfo
    {
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            internal set { m_Name = value; }
        }

        private Version m_Version;
        public Version Version
        {
            get { return m_Version; }
            internal set { m_Version = value; }
        }

        /// <summary>
        /// The getter returns the stored array itself, so changing an element changes what every
        /// reader sees.
        /// </summary>
        private SizeF[] m_SupportedResolutions;
        public SizeF[] SupportedResolutions
        {
            get { return m_SupportedResolutions; }
            internal set { m_SupportedResolutions = value; }
        }

        private SizeF m_PlatenSize;
        public SizeF PlatenSize
        {
            get { return m_PlatenSize; }
            internal set { m_PlatenSize = value; }
        }

        private bool m_AutoFeedSupported;
        public bool AutoFeedSupported
        {
            get { return m_AutoFeedSupported; }
            internal set { m_AutoFeedSupported = value; }
        }
    }
}
