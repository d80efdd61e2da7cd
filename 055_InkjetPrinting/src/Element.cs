/*
 * Draws one image of a page onto a render device, reading all of its state through the parent
 * page's document by page index and element index. Render loads a bitmap: the working copy for
 * ordinary devices and the original for high-quality ones. It converts the inch layout into device
 * units, scales the bitmap to cover that box, and draws it rotated about the box centre inside a
 * clip, then restores the device's transform and clip. Changes raised by the element's ElementInfo
 * are passed on as ElementChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Utilities;

namespace Inkjet.Printing
{
	public class Element
	{
		/// <summary>
		/// Each Log overload forwards to Logger with typeof(Element) as the source; Render uses the
		/// exception form so a failed draw is recorded instead of thrown.
		/// </summary>
		public static void Log(Exception ex)
		{
			Logger.Log(typeof (Element), ex);
		}

		public static void Log(string message)
		{
			Logger.Log(typeof (Element), message);
		}

		public static void Log(string message, int succ)
		{
			Logger.Log(typeof (Element), message, succ);
		}


		/// <summary>
		/// The page supplies both the document and the page index; together with m_ElementIndex
		/// they locate this element's info and image on every property access.
		/// </summary>
		private readonly Page m_ParentPage;
		/// <summary>
		/// Indexes the element within its page and also the document-wide PageLayouts list, so the
		/// element at index 1 on any page uses PageLayouts[1].
		/// </summary>
		private readonly int m_ElementIndex;


		public Page ParentPage
		{
			get { return m_ParentPage; }
		}

		public ElementInfo ElementInfo
		{
			// Fetched from the document on each access rather than cached, so callers see whatever
			// instance the document currently holds.
			get { return m_ParentPage.ParentDocument.GetElementInfo(m_ParentPage.PageIndex, m_ElementIndex); }
		}

		public string ElementImage
		{
			get { return m_ParentPage.ParentDocument.GetElementImage(m_ParentPage.PageIndex, m_ElementIndex); }
		}

		public Boolean Renderable
		{
			get { return m_Renderable; }
		}

		public DocumentSettings DocumentSettings
		{
			get { return m_ParentPage.ParentDocument.DocumentSettings; }
		}

		public RectangleF Layout
		{
			get
			{
				// PageLayouts values are in hundredths of an inch: Left 50 and Width 400 become
				// 0.5 and 4.0 inches. An out-of-range index yields RectangleF.Empty, whose zero
				// width makes Render throw.
				if (m_ElementIndex < m_ParentPage.ParentDocument.PageLayouts.Count && m_ElementIndex >= 0)
				{
					return new RectangleF(m_ParentPage.ParentDocument.PageLayouts[m_ElementIndex].Left/100f,
					                       m_ParentPage.ParentDocument.PageLayouts[m_ElementIndex].Top/100f,
					                       m_ParentPage.ParentDocument.PageLayouts[m_ElementIndex].Width/100f,
					                       m_ParentPage.ParentDocument.PageLayouts[m_ElementIndex].Height/100f);
				}
				return RectangleF.Empty;
			}
		}

        public Boolean LayoutRotated
        {
            get
            {
                try
                {
                    // Any failure, such as a missing image or layout, reports the layout as not
                    // rotated.
                    System.Drawing.Image bitmap = Document.RequestImageBitmap(ElementImage, RequestImageBitmapType.Working);
                    return IsLayoutRotated(bitmap);
                }
                catch
                {
                    return false;
                }
            }
        }


        private Boolean IsLayoutRotated(System.Drawing.Image layoutImage)
        {
            RectangleF rLayout = Layout;
            try
            {
                // Rotated means the layout and the image differ in orientation. A 4x6 portrait
                // layout with a 3000x2000 image gives false == true, so the result is true; a
                // square side counts as not landscape.
                Boolean isRotated = !(rLayout.Width > rLayout.Height == (layoutImage.Width > layoutImage.Height));
                return isRotated; 
            }
            catch
            {
                return false;
            }
        }

		public Boolean AddBorder
		{
			get { return m_ParentPage.ParentDocument.DocumentSettings.AddBorder; }
		}


		public delegate void ElementChangedHandler(Element element);

		public event ElementChangedHandler ElementChanged;


		/// <summary>
		/// Starts true; Render sets it from File.Exists before loading, so it is false only after
		/// an attempt on a missing image file.
		/// </summary>
		private Boolean m_Renderable = true;


		public Element(Page page, int elementIndex)
		{
			m_ParentPage = page;
			m_ElementIndex = elementIndex;

			// Subscribes to the ElementInfo instance the document returns at construction; events
			// from any later replacement instance are not relayed.
			ElementInfo.ElementInfoChanged += ElementInfo_ElementInfoChanged;
		}

		private void ElementInfo_ElementInfoChanged(ElementInfo elementInfo)
		{
			if (ElementChanged != null)
			{
				ElementChanged(this);
			}
		}

		public void Render(RenderDevice renderDevice)
		{
			ElementInfo elementInfo = ElementInfo;
			DocumentSettings documentSettings = DocumentSettings;
			RectangleF layout = Layout;

			Bitmap srcBitmap;

			// High-quality devices draw from the original bitmap, others from the working copy;
			// both come through the document's shared bitmap cache.
			if (!renderDevice.HighQualityDevice)
			{
				srcBitmap = Document.RequestImageBitmap(ElementImage, RequestImageBitmapType.Working);
			}
			else
			{
				srcBitmap = Document.RequestImageBitmap(ElementImage, RequestImageBitmapType.Original);
			}

            m_Renderable = File.Exists(ElementImage);

			// A null bitmap is reported as FileLoadException when the file is absent, and
			// otherwise as OutOfMemoryException.
			if (srcBitmap == null)
			{
                if (!m_Renderable)
                {
                    throw new FileLoadException(ElementImage);
                }
                throw new OutOfMemoryException();
			}

            m_Renderable = true;

			// A zero-size layout, such as the Empty rectangle from an out-of-range index, is
			// rejected here before any drawing state is changed.
			if (srcBitmap == null || elementInfo == null || documentSettings == null || layout.Width == 0 ||
			    layout.Height == 0)
			{
				throw new ApplicationException("Params error");
			}

			// detect if image rotated
			Boolean layoutRotated = IsLayoutRotated(srcBitmap);

			// figure out the destination (printing) rectange
			RectangleF renderedRect = GetElementRectangle(layout, renderDevice, documentSettings);

			// scale bitmap to target size
			float zoomRatio = (float)Math.Pow(elementInfo.ZoomRatio, elementInfo.ZoomValue);
            // zoomRatio is 1.1 raised to ZoomValue: step 2 gives 1.21 and step -1 gives about
            // 0.909. The zoom is applied on top of the cover-fit size.
            SizeF targetSize = GetTargetBitmapSize(srcBitmap, layoutRotated, renderedRect, zoomRatio);
			
			Graphics g = renderDevice.Graphics;
			g.PageUnit = GraphicsUnit.Display;
			// The old clip is kept so it can be restored at the end. The new clip crops the zoomed
			// or offset image to the element's box.
			Region OriginalClip = g.Clip;
			g.SetClip(renderedRect);

			PointF center = new PointF(renderedRect.X + renderedRect.Width/2, renderedRect.Y + renderedRect.Height/2); 

			// offset
			center.X += (float)(layoutRotated ? -(elementInfo.Offset.Y * renderedRect.Width) : (elementInfo.Offset.X * renderedRect.Width));
			center.Y += (float)(layoutRotated ? (elementInfo.Offset.X * renderedRect.Height) : (elementInfo.Offset.Y * renderedRect.Height));

			// The extra 90 degrees turns a differently oriented image so that its long side runs
			// along the layout's long side, matching the swapped width and height in
			// GetTargetBitmapSize.
			int userRotateAngle = layoutRotated
			                      	? elementInfo.UserRotateValue + 90
			                      	: elementInfo.UserRotateValue;

			// keep original transform
			Matrix oldTransform = g.Transform;
			// this transform move rotation center to element center
			g.TranslateTransform(center.X, center.Y);
			// Translating first and then rotating makes the origin-centred rectangle below turn
			// about the element centre.
			g.RotateTransform(userRotateAngle);

			RectangleF physicalDest;
			Rectangle srcRect;
			try
			{
				physicalDest = new RectangleF(-targetSize.Width/2, -targetSize.Height/2, targetSize.Width, targetSize.Height);
				srcRect = new Rectangle(Point.Empty, srcBitmap.Size);
				OperatingSystem current_OS = Environment.OSVersion;
				// With OS version major at least 6 and minor at least 1, no border, zoom step 0,
				// and paper and print size both 8x10, the destination becomes exactly the box,
				// with sides swapped if rotated. The source is then cropped to the box's aspect
				// ratio instead of overflowing it.
				if (current_OS.Version.Major >= 6 && current_OS.Version.Minor >= 1 && !documentSettings.AddBorder && elementInfo.ZoomValue == 0)
				{
					if (documentSettings.PaperSize.Equals(new SizeF(8, 10)))
					{
						if (documentSettings.PrintSize.Equals(new SizeF(8, 10)))
						{
							if (layoutRotated)
							{
								physicalDest = new RectangleF(-renderedRect.Height / 2, -renderedRect.Width / 2, renderedRect.Height, renderedRect.Width);
							}
							else
							{
								physicalDest = new RectangleF(-renderedRect.Width / 2, -renderedRect.Height / 2, renderedRect.Width, renderedRect.Height);
							}
							srcRect = CalculateRectangle(srcRect, physicalDest);
						}
					}
				}
				// The source rectangle is in pixels; any drawing exception is logged and swallowed
				// so the transform and clip below are still restored.
				g.DrawImage(srcBitmap, physicalDest, srcRect, GraphicsUnit.Pixel);
			}
			catch (Exception exp)
			{
				Log(exp);
			}
			g.Transform = oldTransform;
			g.Clip = OriginalClip;
			// Returns the original bitmap to the document cache, then forces a blocking full
			// collection, including pending finalizers, before returning.
			Document.ReleaseImageBitmap(ElementImage, RequestImageBitmapType.Original);
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.Collect();
		}

		/// <summary>
		/// Crops the source, centred, to the target's aspect ratio. For a 3000x2000 source and an
		/// 800x1000 target, the wider source gives X = 3000 - 1600 = 1400, then width 1600 and X
		/// 700, so the result is (700, 0, 1600, 2000). Equal ratios return the source unchanged.
		/// </summary>
		private Rectangle CalculateRectangle(Rectangle srcRect, RectangleF targetRect)
		{
			RectangleF tmpRect = srcRect;
			if (tmpRect.Width / tmpRect.Height > targetRect.Width / targetRect.Height)
			{
				tmpRect.X = ((int)(tmpRect.Width - targetRect.Width * tmpRect.Height / targetRect.Height));
				tmpRect.Width -= tmpRect.X;
				tmpRect.X /= 2;
			}
			else if (tmpRect.Width / tmpRect.Height < targetRect.Width / targetRect.Height)
			{
				tmpRect.Y = ((int)(tmpRect.Height - targetRect.Height * tmpRect.Width / targetRect.Width));
				tmpRect.Height -= tmpRect.Y;
				tmpRect.Y /= 2;
			}

			return new Rectangle((int)tmpRect.X, (int)tmpRect.Y, (int)tmpRect.Width, (int)tmpRect.Height);
		}

		/// <summary>
		/// Scales to cover, using the larger of the two fit ratios, so the image fills the box and
		/// the clip trims the overflow. For a 1000x1500 box and a 2000x2000 bitmap the ratios are
		/// 0.5 and 0.75, giving 1500x1500 before zoom. The box sides are swapped for rotated
		/// layouts.
		/// </summary>
		private SizeF GetTargetBitmapSize(Bitmap srcBitmap, bool layoutRotated, RectangleF elementRectangle, float zoomRatio)
		{
			Size srcBitmapSize = srcBitmap.Size;
			float layoutWidth = layoutRotated ? elementRectangle.Height : elementRectangle.Width;
			float layoutHeight = layoutRotated ? elementRectangle.Width : elementRectangle.Height;
			float tmpRatio1 = layoutWidth / srcBitmapSize.Width;
			float tmpRatio2 = layoutHeight / srcBitmapSize.Height;
			SizeF targetBitmapSize = new SizeF();
			if (tmpRatio1 >= tmpRatio2)
			{
				targetBitmapSize.Width = layoutWidth;
				targetBitmapSize.Height = srcBitmap.Height * tmpRatio1;
			}
			else
			{
				targetBitmapSize.Width = srcBitmap.Width * tmpRatio2;
				targetBitmapSize.Height = layoutHeight;
			}
			targetBitmapSize.Width *= zoomRatio;
			targetBitmapSize.Height *= zoomRatio;
			return targetBitmapSize;
		}

		private RectangleF GetElementRectangle(RectangleF layout, RenderDevice renderDevice,DocumentSettings documentSettings)
		{
            
			// Inches to logic units, then times RenderScale. At 100 units per inch and scale 1, a
			// 4-inch width becomes 400.
			RectangleF tempRetangle = new RectangleF(layout.X*renderDevice.LogicUnitsPerInch,
			                                          layout.Y*renderDevice.LogicUnitsPerInch,
			                                          layout.Width*renderDevice.LogicUnitsPerInch,
			                                          layout.Height*renderDevice.LogicUnitsPerInch);
			RectangleF offsettedRetangle = new RectangleF(tempRetangle.X*renderDevice.RenderScale,
			                                               tempRetangle.Y*renderDevice.RenderScale,
			                                               tempRetangle.Width*renderDevice.RenderScale,
			                                               tempRetangle.Height*renderDevice.RenderScale);

			
			
			float borderLengthX;
			float borderLengthY;
			if (AddBorder)
			{
				// The border defaults to 20 units and is replaced by the device's BorderLength
				// only when both of its sides are non-zero. After scaling it shrinks each side, so
				// a 1000x1500 box becomes 960x1460 at scale 1.
				borderLengthX = 20F;
				borderLengthY = 20F;
				if (renderDevice.BorderLength.Width != 0 && renderDevice.BorderLength.Height != 0)
				{
					borderLengthX = renderDevice.BorderLength.Width;
					borderLengthY = renderDevice.BorderLength.Height;
				}
				borderLengthX *= renderDevice.RenderScale;
				borderLengthY *= renderDevice.RenderScale;
				offsettedRetangle.Inflate(-borderLengthX, -borderLengthY);
			}
			else
			{
				if (renderDevice.NeedOverSpray)
				{
					// The paper rectangle is in logic units without RenderScale; only edges of the
					// box that come within 2 units of it receive overspray.
					float pageWidthInInch = documentSettings.PaperSize.Width * renderDevice.LogicUnitsPerInch;
					float pageHeightInInch = documentSettings.PaperSize.Height * renderDevice.LogicUnitsPerInch;
					RectangleF m_PageRectangle = new RectangleF(0, 0, pageWidthInInch, pageHeightInInch);
					offsettedRetangle = GetAdjustedDestinationRectangleForBorderless(renderDevice, offsettedRetangle, m_PageRectangle);
				}
				// At RenderScale 1, a box whose width plus height is under 600 units is shifted 4
				// right and 2.5 down without changing its size.
				if (renderDevice.RenderScale == 1f)
				{
					if (offsettedRetangle.Width + offsettedRetangle.Height < 600f)
					{
						offsettedRetangle.Offset(4f, 2.5f);
					}
				}
			}
			return offsettedRetangle;
		}

		private static void RevertRotatedImage(Bitmap srcBitmap, int layoutRotate, int userRotate)
		{
			// Undoes the combined rotation by turning the opposite way: 90 + 180 gives 3 quarter
			// turns and so Rotate90. Angles are truncated to whole quarters, so 100 counts as 1. A
			// negative sum gives a count that matches no case, leaving the bitmap untouched.
			int roationTimes = ((layoutRotate + userRotate) % 360) / 90;

			switch (roationTimes)
			{
			    case 1:
				    srcBitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
				    break;
			    case 2:
				    srcBitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
				    break;
			    case 3:
				    srcBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
				    break;
			}
		}

		private static RectangleF GetScaledDestinationRectangle(RectangleF desRec, RenderDevice renderDevice)
		{
			// Scales position and size alike, so the rectangle grows away from the device origin
			// and not about its own centre.
			return new RectangleF(desRec.Left*renderDevice.RenderScale,
			                       desRec.Top*renderDevice.RenderScale,
			                       desRec.Width*renderDevice.RenderScale,
			                       desRec.Height*renderDevice.RenderScale);
		}

		private static RectangleF GetCorrespondingClipedRectangle(RectangleF srcRec, RectangleF clipedSrcRec,
		                                                           RectangleF desRec)
		{
			// Any zero dimension gives a zero-size result, which also avoids dividing by zero
			// below.
			if (srcRec.Width == 0 || srcRec.Height == 0 || desRec.Width == 0 || desRec.Height == 0)
			{
				return new RectangleF(desRec.Left, desRec.Height ,0, 0);
			}
			else
			{
				// Maps the clipped part of the source to the same part of the destination. A
				// source of 100x100, a clip of (25, 0, 50, 100) and a 200x200 destination give
				// (50, 0, 100, 200).
				float zoomRatioX = desRec.Width/srcRec.Width;
				float zoomRatioY = desRec.Height/srcRec.Height;
				RectangleF correspondingClipedRectangle = RectangleF.Empty;
				correspondingClipedRectangle.X = desRec.Left + (clipedSrcRec.Left - srcRec.Left)*zoomRatioX;
				correspondingClipedRectangle.Y = desRec.Top + (clipedSrcRec.Top - srcRec.Top)*zoomRatioY;
				correspondingClipedRectangle.Width = clipedSrcRec.Width*zoomRatioX;
				correspondingClipedRectangle.Height = clipedSrcRec.Height*zoomRatioY;
				return correspondingClipedRectangle;
			}
		}

		private static RectangleF ZoomRectangleFixedAtCenter(RectangleF rectangleToZoom, float zoomValue)
		{
			// Each side grows by half the size change, so the centre stays fixed. A 100x50
			// rectangle at zoom 1.2 is inflated by 10 and 5 to 120x60; a zoom below 1 shrinks it.
			float inflateWidthSide = (rectangleToZoom.Width*zoomValue - rectangleToZoom.Width)/2;
			float inflateHeightSide = (rectangleToZoom.Height*zoomValue - rectangleToZoom.Height)/2;
			rectangleToZoom.Inflate(inflateWidthSide, inflateHeightSide);
			return rectangleToZoom;
		}

		private static RectangleF GetOriginalDestinationRectangle(RenderDevice renderDevice, RectangleF layout)
		{
			// Same inch-to-unit conversion as GetElementRectangle, but without RenderScale.
			return new RectangleF(layout.Left*renderDevice.LogicUnitsPerInch,
			                       layout.Top*renderDevice.LogicUnitsPerInch,
			                       layout.Width*renderDevice.LogicUnitsPerInch,
			                       layout.Height*renderDevice.LogicUnitsPerInch);
		}

		private static RectangleF GetAdjustedDestinationRectangleForBorderless(RenderDevice renderDevice,
		                                                                       RectangleF destinationRectangle,
		                                                                       RectangleF paperRectangle)
		{
			RectangleF adjusedDestinationRec = destinationRectangle;

			// Left and top edges near the paper move outward and grow by the overspray. The right
			// and bottom sizes are recomputed from the already adjusted origin. Box and paper (0,
			// 0, 1000, 1500) with overspray 10 give X -10 and width 1000 + 10 + 10 = 1020,
			// spanning -10 to 1010.
			if (Math.Abs(destinationRectangle.Left - paperRectangle.Left) < 2.0F)
			{
				adjusedDestinationRec.X = paperRectangle.Left - renderDevice.OverSpraySize.Width;
				adjusedDestinationRec.Width += renderDevice.OverSpraySize.Width;
			}
			if (Math.Abs(destinationRectangle.Top - paperRectangle.Top) < 2.0F)
			{
				adjusedDestinationRec.Y = paperRectangle.Top - renderDevice.OverSpraySize.Height;
				adjusedDestinationRec.Height += renderDevice.OverSpraySize.Height;
			}
			if (Math.Abs(destinationRectangle.Right - paperRectangle.Right) < 2.0F)
			{
				adjusedDestinationRec.Width = paperRectangle.Right - adjusedDestinationRec.Left +
				                              renderDevice.OverSpraySize.Width;
			}
			if (Math.Abs(destinationRectangle.Bottom - paperRectangle.Bottom) < 2.0F)
			{
				adjusedDestinationRec.Height = paperRectangle.Bottom - adjusedDestinationRec.Top +
				                               renderDevice.OverSpraySize.Height;
			}
			return adjusedDestinationRec;
		}

		private static RectangleF GetCenteredSourceRectangle(RectangleF originalSourceRectangle,
		                                                      float widthHeightRatioToFit)
		{
			// Starts from Empty, so the result is positioned relative to the original's size
			// rather than its X and Y. A 400x200 original at ratio 1 gives 200x200 at X 100.
			RectangleF centeredSourceRec = RectangleF.Empty;
			if (widthHeightRatioToFit <= originalSourceRectangle.Width/originalSourceRectangle.Height)
			{
				//CentredRec have a height same as originalSourceRectangle and width has a ratio to fit destiRec
				centeredSourceRec.Width = originalSourceRectangle.Height*widthHeightRatioToFit;
				centeredSourceRec.Height = originalSourceRectangle.Height;
				centeredSourceRec.X += (originalSourceRectangle.Width - centeredSourceRec.Width)/2;
			}
			else
			{
				//CentredRec have a width same as originalSourceRectangle and height has a ratio to fit destiRec
				centeredSourceRec.Width = originalSourceRectangle.Width;
				centeredSourceRec.Height = originalSourceRectangle.Width/widthHeightRatioToFit;
				centeredSourceRec.Y += (originalSourceRectangle.Height - centeredSourceRec.Height)/2;
			}
			return centeredSourceRec;
		}

		private static Bitmap GetRotatedImage(Bitmap srcBitmap, int layoutRotate, int userRotate)
		{
			// Rotates the same bitmap in place, 90 degrees clockwise per quarter turn: first for
			// the layout angle, then for the user angle. Layout 90 and user 180 make three turns
			// in total; negative angles make none.
			int roationTimes = (layoutRotate%360)/90;
			int temp = 0;
			while (temp < roationTimes)
			{
				srcBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
				++temp;
			}
			roationTimes = (userRotate%360)/90;
			temp = 0;
			while (temp < roationTimes)
			{
				srcBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
				++temp;
			}
			return srcBitmap;
		}
	}
}
