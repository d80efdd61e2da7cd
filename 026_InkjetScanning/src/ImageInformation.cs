using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Inkjet.Scanning
{
    /// <summary>
    /// The XML trailer of a .norderix file: the pixel layout of the rows before it and the
    /// source's extended image information. Field names are the XML element names.
    /// </summary>
    [Serializable]
    public class ImageInformation
    {
        public int Width;
        public int Height;
        public int Stride;
        public float XResolution;
        public float YResolution;
        public short SamplesPerPixel;
        public short BitsPerSample;
        public byte[] ExtendedImageInformation;
        public byte[] ApplicationImageInfomation;

        /// <summary>
        /// The pixel format of the rows: 1 bit black and white, 8 bit gray, 24 or 32 bit colour.
        /// </summary>
        [XmlIgnore]
        public PixelFormat PixelFormat
        {
            get
            {
                int bitsPerPixel = SamplesPerPixel * BitsPerSample;
                switch (bitsPerPixel)
                {
                    case 1:
                        return PixelFormat.Format1bppIndexed;
                    case 8:
                        return PixelFormat.Format8bppIndexed;
                    case 32:
                        return PixelFormat.Format32bppArgb;
                    default:
                        return PixelFormat.Format24bppRgb;
                }
            }
        }

        /// <summary>
        /// The frames the source found, parsed from ExtendedImageInformation.
        /// </summary>
        [XmlIgnore]
        public ExtendedImageInformationData ExtendedImageInformationData
        {
            get { return new ExtendedImageInformationData(ExtendedImageInformation); }
        }
    }

    /// <summary>
    /// Parses the source's extended image information: each twei_hdr_region_* element is one
    /// frame, offsets and sizes in 1/1200 inch and the skew angle in 1/10000 degree.
    /// </summary>
    public class ExtendedImageInformationData
    {
        private List<Frame> m_Frames = new List<Frame>();

        public ExtendedImageInformationData(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return;
            }

            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(new MemoryStream(data));
            foreach (XmlNode regionNode in document.DocumentElement.ChildNodes)
            {
                if (!regionNode.Name.StartsWith("twei_hdr_region_"))
                {
                    continue;
                }
                Frame frame = new Frame();
                foreach (XmlNode valueNode in regionNode.ChildNodes)
                {
                    switch (valueNode.Name)
                    {
                        case "xoffset":
                            frame.Left = int.Parse(valueNode.InnerText) / 1200.0;
                            break;
                        case "yoffset":
                            frame.Top = int.Parse(valueNode.InnerText) / 1200.0;
                            break;
                        case "linelength":
                            frame.Width = int.Parse(valueNode.InnerText) / 1200.0;
                            break;
                        case "pagelength":
                            frame.Height = int.Parse(valueNode.InnerText) / 1200.0;
                            break;
                        case "imageskewangle":
                            frame.RotateAngle = int.Parse(valueNode.InnerText) / 10000.0;
                            break;
                    }
                }
                m_Frames.Add(frame);
            }
        }

        public List<Frame> Frames
        {
            get { return m_Frames; }
        }
    }
}
