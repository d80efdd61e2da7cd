/*
 * Reads an XML document from a stream and turns each top-level element whose name starts with
 * "twei_hdr_region_" into a Frame of doubles, collected in a list. The constructor parses at once,
 * so the stream must already be positioned at the XML when passed. ImageInformation is a plain
 * serializable record of image dimensions and side data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace HighResolutionInterplate
{
	[Serializable]
	public struct ImageInformation
	{
		public uint Width;
		public uint Height;
		public uint Stride;
		public float XResolution;
		public float YResolution;
		public short SamplesPerPixel;
		public short BitsPerSample;
		public byte[] ExtendedImageInformation;
		public byte[] ApplicationImageInfomation;
	}

	public class Frame
	{
		public Frame()
		{
		}

		public double X;
		public double Y;
		public double Width;
		public double Height;
		public double Angle;
	}

	public class ExtendedImageInformation
	{
		protected Stream m_Stream;
		private List<Frame> m_Frames;
		public ExtendedImageInformation(Stream stream)
		{
			if (stream == null)
			{
				throw new ApplicationException("Parameter stream cannot be null.");
			}
			m_Stream = stream;
			Parse();
		}

		protected void Parse()
		{
			System.Xml.XmlDocument document = new XmlDocument();
			// With no resolver, external references in the document are not fetched.
			document.XmlResolver = null;
			document.Load(m_Stream);
			XmlNode level1Node = document.DocumentElement;
			XmlNode level2Node = null;
			level1Node = level1Node.FirstChild;

			while (level1Node != null)
			{
				if (level1Node.Name.StartsWith("twei_hdr_region_"))
				{
					// The list stays null when no matching element exists, so Frames may return
					// null.
					if (m_Frames == null)
					{
						m_Frames = new List<Frame>();
					}
					Frame newFrame = new Frame();
					level2Node = level1Node.FirstChild;
					while (level2Node != null)
					{
						switch (level2Node.Name)
						{
							case "xoffset":
								// Offsets and sizes are integers divided by 1200, e.g. 2400
								// becomes 2.0. Non-integer text makes int.Parse throw, and missing
								// children leave the field at 0.
								newFrame.X = (double)((int.Parse(level2Node.InnerText))) / 1200;
								break;
							case "yoffset":
								newFrame.Y = (double)((int.Parse(level2Node.InnerText))) / 1200;
								break;
							case "linelength":
								newFrame.Width = (double)((int.Parse(level2Node.InnerText))) / 1200;
								break;
							case "pagelength":
								newFrame.Height = (double)((int.Parse(level2Node.InnerText))) / 1200;
								break;
							case "imageskewangle":
								// The angle is divided by 10000 instead, so 15000 becomes 1.5.
								newFrame.Angle = (double)((int.Parse(level2Node.InnerText))) / 10000;
								break;
							default:
								break;
						}
						level2Node = level2Node.NextSibling;
					}
					m_Frames.Add(newFrame);
				}
				level1Node = level1Node.NextSibling;
			}
		}

		public List<Frame> Frames
		{
			get
			{
				return m_Frames;
			}
		}
	}

}
