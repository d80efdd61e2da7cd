/*
 * Reads an XML stream and builds a list of Frame objects, one for each child element of the root
 * whose name starts with the region prefix. The constructor rejects a null stream and then calls
 * ReadFrameData once, so Frames is filled at construction and never read again. Each region's
 * child elements give position, size and skew as integers, which are divided into doubles. Unknown
 * children are skipped, and a missing child leaves that Frame field at its default.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Diagnostics.CodeAnalysis;

namespace Inkjet.Core.Media.Imaging
{
    public class ExtendedImageInformation
    {
        #region Constants
        const string m_WidthNodeName = "linelength";
        const string m_HeightNodeName = "pagelength";
        const string m_LeftNodeName = "xoffset";
        const string m_TopNodeName = "yoffset";
        const string m_RotateAngleNodeName = "imageskewangle";
        const string m_FrameNodeStarter = "twei_hdr_region_";
        #endregion
        /// <summary>
        /// Gets the relative position and size of the Source respect off the Frame.
        /// </summary>
        /// <value>The relative position and size of the Source.</value>
        public List<Frame> Frames
        {
            get {return m_Frames;}
        }
        private List<Frame> m_Frames = new List<Frame>();
        /// <summary>
        /// Constructor.
        /// </summary>
        public ExtendedImageInformation(Stream dataStream)
        {
            if (dataStream == null)
            {
                throw new ArgumentNullException("dataStream");
            }
            ReadFrameData(dataStream);
        }

        private void ReadFrameData(Stream dataStream)
        {
            if (dataStream == null)
            {
                throw new ArgumentNullException("dataStream");
            }

            // Starts a new list, replacing the one made by the field initializer, so the result
            // holds only frames from this stream.
            m_Frames = new List<Frame>();

            XmlDocument document = new XmlDocument();
            document.Load(dataStream);
            XmlNode regionNode = document.DocumentElement;
            // Only the children of the document's root element are scanned.
            regionNode = regionNode.FirstChild;
            while (regionNode != null)
            {
                // Only a prefix match is needed, so any suffix after the prefix, such as an index,
                // is accepted; other children of the root are ignored.
                if (regionNode.Name.StartsWith(m_FrameNodeStarter))
                {
                    Frame frame = new Frame();
                    for (XmlNode node = regionNode.FirstChild; node != null; node = node.NextSibling)
                    {
                        switch (node.Name)
                        {
                            case m_LeftNodeName:
                                // Each value must be an integer: int.Parse throws on text such as
                                // "12.5" or empty text, and that stops construction. Example: 2400
                                // gives 2.0.
                                frame.Left = int.Parse(node.InnerText) / 1200.0;
                                break;
                            case m_TopNodeName:
                                frame.Top = int.Parse(node.InnerText) / 1200.0;
                                break;
                            case m_WidthNodeName:
                                frame.Width = int.Parse(node.InnerText) / 1200.0;
                                break;
                            case m_HeightNodeName:
                                frame.Height = int.Parse(node.InnerText) / 1200.0;
                                break;
                            case m_RotateAngleNodeName:
                                // The angle uses its own divisor: 15000 gives 1.5.
                                frame.RotateAngle = int.Parse(node.InnerText) / 10000.0;
                                break;
                        }
                    }
                    // A region with none of the known children is still added, with every field at
                    // its default.
                    m_Frames.Add(frame);
                }
                regionNode = regionNode.NextSibling;
            }

        }
    }
}
