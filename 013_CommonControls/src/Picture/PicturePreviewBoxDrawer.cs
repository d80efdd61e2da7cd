/*
 * Paints a PicturePreviewBox. Draw first checks the control type and makes sure the args carry a
 * PicturePreviewBoxPresentationInfo. ArrangeImage then fills that object's image and border
 * rectangles, and DrawImage and DrawBorder paint from them. When operation buttons are hidden, the
 * image is stretched into its rectangle. Otherwise it is drawn scaled, offset and rotated by the
 * control's SaveImageInfo, clipped to the image rectangle. One border pen is kept across calls and
 * updated to the control's current color and thickness.
 */
using System;
using System.Drawing;

using Inkjet.Diagnostics.Logging;
using CommonControls.Utility;

namespace CommonControls.Picture
{
	class PicturePreviewBoxDrawer : IControlDrawer
	{
		private Pen m_BorderPen;

		#region IControlDrawer Members

		public void Draw(IPresentationSeparated control, PresentationArgs args)
		{
			PicturePreviewBox previewBox = control as PicturePreviewBox;
			if(previewBox == null)
			{
				throw new ArgumentException("Is not a PicturePreviewBox", "control");
			}

			PicturePreviewBoxPresentationInfo presentationInfo = args.PresenatationInfo as PicturePreviewBoxPresentationInfo;
			if(presentationInfo == null)
			{
				// The new info is stored back into args, so whoever passed the args can read the
				// rectangles computed here.
				presentationInfo = new PicturePreviewBoxPresentationInfo();
				args.PresenatationInfo = presentationInfo;
			}

			// This must run before drawing, because both draw steps read the rectangles it writes.
			ArrangeImage(previewBox, presentationInfo);

			DrawImage(args.Graphics, previewBox, presentationInfo);
			DrawBorder(args.Graphics, previewBox, presentationInfo);
		}

		#endregion

		/// <summary>
		/// calculate the presented rectangle of the image
		/// </summary>
		/// <param name="previewBox"></param>
		/// <param name="presentationInfo"></param>
		private void ArrangeImage(PicturePreviewBox previewBox, PicturePreviewBoxPresentationInfo presentationInfo)
		{
			if(previewBox.Image == null)
			{
				// With no image both rectangles are empty, and both draw steps also return early.
				presentationInfo.ImageRectangle = Rectangle.Empty;
				presentationInfo.BorderRectangle = Rectangle.Empty;
				return;
			}

			Size imageSize = previewBox.Image.Size;
			// Only one border thickness is subtracted from each dimension. This size is used just
			// for the ShrinkOnly test.
			Size controlSize = new Size(previewBox.Width -previewBox.BorderThickness, previewBox.Height -previewBox.BorderThickness);

			bool largeThanControl = imageSize.Width > controlSize.Width || imageSize.Height > controlSize.Height;
			Rectangle controlRectangle = new Rectangle(0, 0, previewBox.Width, previewBox.Height);

			// For zooming, the border rectangle is placed in the whole control and the image is
			// inset by the thickness. Otherwise the image is placed first and the border grows
			// outward around it.
			if(previewBox.SizeMode == PreviewSizeMode.AutoZoom
				|| (previewBox.SizeMode == PreviewSizeMode.ShrinkOnly && largeThanControl))
			{
				presentationInfo.BorderRectangle = RectangleUtilities.CenterPlaceRectangle(controlRectangle, imageSize, true);
				presentationInfo.ImageRectangle = RectangleUtilities.ResizeRectangle(presentationInfo.BorderRectangle, -previewBox.BorderThickness);
			}
			else
			{
				presentationInfo.ImageRectangle = RectangleUtilities.CenterPlaceRectangle(controlRectangle, imageSize, false);
				presentationInfo.BorderRectangle = RectangleUtilities.ResizeRectangle(presentationInfo.ImageRectangle, previewBox.BorderThickness);
			}
		}

		/// <summary>
		/// Draw image for controls
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="previewBox"></param>
		/// <param name="presentationInfo"></param>
		private void DrawImage(Graphics graphics, PicturePreviewBox previewBox, PicturePreviewBoxPresentationInfo presentationInfo)
		{
			if(previewBox.Image == null)
			{
				return;
			}

			if(!previewBox.OperationButtonsVisiable)
			{
				graphics.DrawImage(previewBox.Image, presentationInfo.ImageRectangle);
			}
			else
			{
				RenderOperatedElement(graphics, previewBox, presentationInfo);
			}
		}

		/// <summary>
		/// Draw border for controls
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="previewBox"></param>
		/// <param name="presentationInfo"></param>
		private void DrawBorder(Graphics graphics, PicturePreviewBox previewBox, PicturePreviewBoxPresentationInfo presentationInfo)
		{
			if(previewBox.Image == null || previewBox.BorderThickness == 0)
			{
				return;
			}

			if(m_BorderPen == null)
			{
				m_BorderPen = new Pen(previewBox.BorderColor, previewBox.BorderThickness);
				// Inset alignment keeps the stroke inside the rectangle instead of centering it on
				// the edge.
				m_BorderPen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
			}
			else
			{
				if(m_BorderPen.Color != previewBox.BorderColor)
				{
					m_BorderPen.Color = previewBox.BorderColor;
				}
				if(m_BorderPen.Width != previewBox.BorderThickness)
				{
					m_BorderPen.Width = previewBox.BorderThickness;
				}
			}

			// GDI+ DrawRectangle covers width+1 by height+1 pixels, so one is taken off each size.
			graphics.DrawRectangle(m_BorderPen, presentationInfo.BorderRectangle.X, presentationInfo.BorderRectangle.Y, presentationInfo.BorderRectangle.Width -1, presentationInfo.BorderRectangle.Height -1);
		}

		/// <summary>
		/// Draw the OperatedElement onto graphics
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="pictureBox"></param>
		/// <param name="presentationInfo"></param>
		private void RenderOperatedElement(Graphics graphics, PicturePreviewBox pictureBox, PicturePreviewBoxPresentationInfo presentationInfo)
		{
			// This throws before the try block, so it is not logged and propagates out of Draw. A
			// null SaveImageInfo or a zero-size image rectangle triggers it.
			if(pictureBox.Image == null || pictureBox.SaveImageInfo == null || presentationInfo.ImageRectangle.Width == 0 || presentationInfo.ImageRectangle.Height == 0)
			{
				throw new ApplicationException("Params error");
			}
			try
			{
				// The border rectangle is filled white first, so areas uncovered by a shrunken,
				// shifted or rotated image show white.
				SolidBrush back = new SolidBrush(Color.White);
				graphics.FillRectangle(
					back, 
					presentationInfo.BorderRectangle.X, 
					presentationInfo.BorderRectangle.Y, 
					presentationInfo.BorderRectangle.Width -1, 
					presentationInfo.BorderRectangle.Height -1);

                
				RectangleF displayRect = presentationInfo.ImageRectangle;
				// The zoom is ZoomRatio raised to ZoomValue. For example, 1.1 and 2 give 1.21, so
				// a 200x100 image rectangle becomes 242x121. A ZoomValue of 0 gives 1, and
				// negative values shrink the image.
				float ratio = (float)Math.Pow(pictureBox.SaveImageInfo.ZoomRatio,pictureBox.SaveImageInfo.ZoomValue);
				SizeF newSize = GetTargetSize(new SizeF(presentationInfo.ImageRectangle.Width, presentationInfo.ImageRectangle.Height), ratio); 

				graphics.PageUnit = GraphicsUnit.Display;

				// The old clip is kept so it can be put back after drawing outside the image
				// rectangle is blocked.
				Region oldRegion = graphics.Clip;
				graphics.SetClip(displayRect);

				// Offset is a fraction of the rectangle's size. With a width of 200 and Offset.X
				// of 0.1, the center moves 20 pixels right (then 1 left).
				PointF centerPoint = new PointF(displayRect.X+displayRect.Width / 2,displayRect.Y+displayRect.Height / 2);
				centerPoint.X = centerPoint.X + pictureBox.SaveImageInfo.Offset.X * displayRect.Width-1; //−1主要是向左偏一个像素，防止出现痕迹
				centerPoint.Y = centerPoint.Y + pictureBox.SaveImageInfo.Offset.Y * displayRect.Height-1;
				int rotateAngle = pictureBox.SaveImageInfo.UserRotateValue;

				// The transform is saved, then the origin moves to the center and is rotated by
				// UserRotateValue degrees, so the image turns about that point.
				System.Drawing.Drawing2D.Matrix matrix = graphics.Transform;
				graphics.TranslateTransform(centerPoint.X,centerPoint.Y);
				graphics.RotateTransform(rotateAngle);
				{

					try
					{
						// The destination is centered on the new origin, so the scaled image is
						// centered on the offset point.
						RectangleF destRect = new RectangleF(-newSize.Width  / 2, -newSize.Height  / 2, newSize.Width, newSize.Height);
				
						Rectangle srcRect = new Rectangle(Point.Empty, pictureBox.Image.Size);
						graphics.DrawImage(pictureBox.Image,destRect,srcRect,GraphicsUnit.Pixel);
					}
					catch(Exception ex)
					{
						// A failed draw is logged only. Because this catch is inner, the transform
						// and clip below are still restored.
						LoggerManager.Write(ex, 2, this);
					}
				}
				graphics.Transform = matrix;

				graphics.Clip= oldRegion;
     
			}
			catch(Exception ex)
			{
				LoggerManager.Write(ex, 2, this);
			}
		}

		/// <summary>
		/// Both dimensions are multiplied by the same factor, so the aspect ratio is kept.
		/// </summary>
		private SizeF GetTargetSize(SizeF size, float zoomRatio)
		{
			return new SizeF(size.Width * zoomRatio, size.Height * zoomRatio);
		}
	}
}
