using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

using Velneto.LorsaTix.OS.XmlTaskInterface;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS;

namespace Velneto.LorsaTix.UI.DriverForms
{
    /// <summary>
    /// Driver enabled preview with onscreen manipulation.  This control retains the public
    /// properties of the non-UI driver version, but converts the units to 1200ths as required
    /// by the driver.
    /// </summary>
    public class DriverPreviewControl : 
        PreviewControl, IDriverControlMultipleRange, IDriverControlMultipleValue, 
        IDriverControlMultiple, IDriverControlWindows
    {
        #region Events

        [Description("This event will be raised when the value for a setting has changed.")]
        [Category("Driver")]
        public event SettingChangedEventHandler SettingChanged;

        #endregion


        #region Data

        /// <summary>
        /// Skew angles reach the driver as integers scaled by this factor, so an angle of 1.5 units
        /// in the frame is sent as 15000 and read back as 15000 / 10000 = 1.5.
        /// </summary>
        private const float m_fAngleFactor = 10000.0F;

        ArrayList m_arraylistSettings;

        // Step values
        int m_iStepX;
        int m_iStepY;
        int m_iStepWidth;
        int m_iStepHeight;
        int m_iStepAngle;

        // Driver values
        int m_iDriverX;
        int m_iDriverY;
        int m_iDriverWidth;
        int m_iDriverHeight;
        int m_iDriverAngle;

        // Modifying from driver, flag to prevent feedback loop of changes
        bool m_blUpdatingFromDriver;
        #endregion


        #region IDriverControlMultipleRange

        /// <summary>
        /// Called by the driver at the start of the protocol with the window list.
        /// </summary>
        /// <param name="a_arraylistWindows">a_arraylistWindows</param>
        public void Init(ArrayList a_arraylistWindows)
        {
            if (a_arraylistWindows == null)
            {
                Log.WriteMessage("Null argument: a_arraylistWindows");
                throw new ArgumentNullException();
            }

            // Walk though the windows, adding them.
            ClearSelections();
            // Window offsets and sizes are in 1200ths and the angle is in driver units.
            // AddSelection converts both.
            foreach (Window window in a_arraylistWindows)
            {
                AddSelection(window.Id, new Rectangle(window.OffsetX, window.OffsetY, window.Width, window.Height),
                    window.SkewAngle);
            }
        }

        /// <summary>
        /// Called by the driver with each range setting.
        /// RangeItems are not sent for the settings that do not allow range.
        /// </summary>
        /// <param name="a_rangeitem">a_rangeitem</param>
        public void Init(RangeItem a_rangeitem)
        {
            if (a_rangeitem == null)
            {
                Log.WriteMessage("Null argument: a_rangeitem");
                throw new ArgumentNullException();
            }

            switch(a_rangeitem.ID)
            {
                case "imageoffsetx":
                    // Steps arrive as range Step values cast to int. A step left at zero skips the
                    // modulo snapping in OnSelectionChanged.
                    m_iStepX = (int)a_rangeitem.Step;
                    break;

                case "imageoffsety":
                    m_iStepY = (int)a_rangeitem.Step;
                    break;

                case "imagewidth":
                    m_iStepWidth = (int)a_rangeitem.Step;
                    // Max and Min are given in 1200ths. The overriding properties store them in
                    // screen pixels.
                    PhysicalWidth = a_rangeitem.Max;
                    SelectionMinWidth = (int)a_rangeitem.Min;
                    break;

                case "imageheight":
                    m_iStepHeight = (int)a_rangeitem.Step;
                    PhysicalHeight = a_rangeitem.Max;
                    SelectionMinHeight = (int)a_rangeitem.Min;
                    break;

                case "imageskewangle":
                    m_iStepAngle = (int)a_rangeitem.Step;
                    break;

                case "unitsui":
                    break; // ID for the client's use; no need to control in the preview

                default:
                    // Settings listed in SettingNames but not handled here are ignored without
                    // logging.
                    if (!m_arraylistSettings.Contains(a_rangeitem.ID))
                    {
                        Log.WriteMessage("Value " + a_rangeitem.ID + " is not for control " + this.Name);
                    }
                    break;
            }
        }

        /// <summary>
        /// Called by the driver with each value.
        /// ValueItems are only sent to the control for the current value.
        /// </summary>
        /// <param name="a_valueitem">a_valueitem</param>
        public void SetValue(ValueItem a_valueitem)
        {
            if (a_valueitem == null)
            {
                Log.WriteMessage("Null argument: a_valueitem");
                throw new ArgumentNullException();
            }
            // While this flag is set, OnSelectionChanged sends nothing back, so moving the frame
            // to match a driver value does not echo the value to the driver. An exception in the
            // switch leaves the flag set.
            m_blUpdatingFromDriver = true;

            // Update the control
            switch(a_valueitem.ID)
            {
                case "imageheight":
                    m_iDriverHeight = Convert.ToInt32(a_valueitem.Value);
                    if (CurrentSelectionFrame != null)
                    {
                        CurrentSelectionFrame.Height = ToPixels(m_iDriverHeight, false);
                    }
                    break;

                case "imageoffsetx":
                    m_iDriverX = Convert.ToInt32(a_valueitem.Value);
                    if (CurrentSelectionFrame != null)
                    {
                        CurrentSelectionFrame.X = ToPixels(m_iDriverX, true);
                    }
                    break;

                case "imageoffsety":
                    m_iDriverY = Convert.ToInt32(a_valueitem.Value);
                    if (CurrentSelectionFrame != null)
                    {
                        CurrentSelectionFrame.Y = ToPixels(m_iDriverY, false);
                    }
                    break;

                case "imageresolutionx":
                    switch(a_valueitem.Value)
                    {
                        case "75_dpi":
                            Resolution = 75;
                            break;

                        case "100_dpi":
                            Resolution = 100;
                            break;

                        case "150_dpi":
                            Resolution = 150;
                            break;

                        case "200_dpi":
                            Resolution = 200;
                            break;

                        case "240_dpi":
                            Resolution = 240;
                            break;

                        case "250_dpi":
                            Resolution = 250;
                            break;

                        case "300_dpi":
                            Resolution = 300;
                            break;

                        case "400_dpi":
                            Resolution = 400;
                            break;

                        case "600_dpi":
                            Resolution = 600;
                            break;

                        case "1200_dpi":
                            Resolution = 1200;
                            break;

                        case "2400_dpi":
                            Resolution = 2400;
                            break;

                        case "4800_dpi":
                            Resolution = 4800;
                            break;

                        case "9600_dpi":
                            Resolution = 9600;
                            break;

                        case "19200_dpi":
                            Resolution = 19200;
                            break;

                        default:
                            Log.WriteMessage("Unexpected imageresolutionx: " + a_valueitem.Value);
                            break;
                    }
                    break;

                case "imageskewangle":
                    m_iDriverAngle = Convert.ToInt32(a_valueitem.Value);
                    if (CurrentSelectionFrame != null)
                    {
                        // The skew from the driver is divided by the factor to get the frame
                        // angle.
                        CurrentSelectionFrame.Angle = (float)m_iDriverAngle / m_fAngleFactor;
                    }
                    break;

                case "imagewidth":
                    m_iDriverWidth = Convert.ToInt32(a_valueitem.Value);
                    if (CurrentSelectionFrame != null)
                    {
                        CurrentSelectionFrame.Width = ToPixels(m_iDriverWidth, true);
                    }
                    break;

                case "unitsui":
                    // The unit is for display only. Values exchanged with the driver stay in
                    // 1200ths.
                    this.Unit = Units.UnitFromName(a_valueitem.Value);
                    break;

                case "window":
                    foreach(SelectionFrame frame in SelectionFrames)
                    {
                        if (frame.ID == a_valueitem.Value)
                        {
                            base.SelectFrame(frame);
                            break;
                        }
                    }
                    break;

                default:
                    if (!m_arraylistSettings.Contains(a_valueitem.ID))
                    {
                        Log.WriteMessage("Value " + a_valueitem.ID + " is not for control " + this.Name);
                    }
                    break;
            }
			m_blUpdatingFromDriver = false;
        }

        /// <summary>
        /// This returns a list of all of the settings the control maps to in the driver.
        /// The driver will use this to get the values for initialization.
        /// All of the settings must have all of their attributes going throug the control, or the
        /// results may not be as expected.
        /// </summary>
        [Browsable(false)]
        public ArrayList SettingNames
        {
            get
            {
                return m_arraylistSettings;
            }
        }

        /// <summary>
        /// Called by the driver with the access for each setting with an access in the DTD.
        /// AccessItems are only sent for missing settings and to the native access setting control.
        /// </summary>
        /// <param name="a_accessitem">a_accessitem</param>
        public void SetAccess(AccessItem a_accessitem)
        {
            if (a_accessitem == null)
            {
                Log.WriteMessage("Null argument: a_accessitem");
                throw new ArgumentNullException();
            }

            // Update the control
            switch(a_accessitem.ID)
            {
                case "imageskewangle":
                    // Rotation is allowed unless the driver reports the skew setting as undefined.
                    this.AllowUserRotate = (a_accessitem.Access != "undefined");
                    break;
            }
        }

        public DriverPreviewControl()
        {
			// This is the list of setting IDs the driver routes to this control. Removing one
			// stops its values from arriving.
			m_arraylistSettings = new ArrayList();
			m_arraylistSettings.Add("window");
			m_arraylistSettings.Add("imageoffsetx");
			m_arraylistSettings.Add("imageoffsety");
			m_arraylistSettings.Add("imagewidth");
			m_arraylistSettings.Add("imageheight");
			m_arraylistSettings.Add("imageresolutionx");
			m_arraylistSettings.Add("imageskewangle");
			m_arraylistSettings.Add("unitsui");
        }

        #endregion


        #region IDriverControlWindows Members

        /// <summary>
        /// Called by the driver to select the window.
        /// If the selection changed event is called, this is not sent for the flag
        /// so the driver will know not to change the WindowId.
        /// </summary>
        /// <param name="a_strWindowId">a_strWindowId</param>
        public void SetSelectFrame(string a_strWindowId)
        {
            m_blUpdatingFromDriver = true;
            // A null id clears the selection. The loop below then matches only a frame whose ID is
            // null.
            if (a_strWindowId == null)
            {
                base.SelectFrame(null);
            }
            foreach(SelectionFrame frame in SelectionFrames)
            {
                if (frame.ID == a_strWindowId)
                {
                    base.SelectFrame(frame);
                    break;
                }
            }
			m_blUpdatingFromDriver = false;
        }        
        #endregion


        #region New public methods
        
        public override void AddSelection(string a_strId, Rectangle a_rectangle, float a_fAngle)
        {
            Rectangle rect = new Rectangle();
            rect.X = ToPixels(a_rectangle.X, true);
            rect.Y = ToPixels(a_rectangle.Y, false);
            rect.Width = ToPixels(a_rectangle.Width, true);
            rect.Height = ToPixels(a_rectangle.Height, false);

            base.AddSelection(a_strId, rect, a_fAngle / m_fAngleFactor);
        }

        public override void ZoomToFit(double a_dWidth, double a_dHeight)
        {
            base.ZoomToFit(ToPixels(a_dWidth, true), ToPixels(a_dHeight, false));
        }

        protected virtual void OnSettingChanged(SettingChangedEventArgs a_settingchangedeventargs)
        {
            if (a_settingchangedeventargs == null)
            {
                Log.WriteMessage("Null argument: a_settingchangedeventargs");
                throw new ArgumentNullException();
            }

            if (SettingChanged != null)
            {
                SettingChanged(this, a_settingchangedeventargs);
            }
        }

        protected override void SelectFrame(SelectionFrame a_selectionFrame)
        {
            // If a new frame, notify the driver
            // No else because this will be sent from the driver when there is no frame
            if (a_selectionFrame != null)
            {
                // SelectionWindow change notification
                NotifySettingChanged("window", a_selectionFrame.ID);
                return;
            }

            base.SelectFrame(a_selectionFrame);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs a_selectionchangedeventargs)
        {
            base.OnSelectionChanged(a_selectionchangedeventargs);

            if (a_selectionchangedeventargs == null)
            {
                Log.WriteMessage("Null argument: a_selectionchangedeventargs");
                throw new ArgumentNullException();
            }

            // Return if there is no frame or the user is still changing it.
            if (CurrentSelectionFrame == null ||
                CurrentSelectionFrame.IsUserChanging)
            {
                return;
            }

            if (SettingChanged != null &&
                !m_blUpdatingFromDriver)
            {
                bool blWidth = false;
                bool blHeight = false;
                bool blAngle = false;
                bool blX = false;
                bool blY = false;

                switch(a_selectionchangedeventargs.TypeOfChange)
                {
                    case SelectionFrame.ChangeMode.TopLeft:
                        blWidth = blHeight = blX = blY = true;
                        break;

                    case SelectionFrame.ChangeMode.Top:
                        blHeight = blY = true;
						// When the frame is rotated, dragging the top edge moves the rotated
						// origin sideways as well, so X has to be sent too. The same holds for the
						// other rotated-edge cases below.
						blX = (a_selectionchangedeventargs.Angle != 0.0F);
                        break;

                    case SelectionFrame.ChangeMode.TopRight:
                        blWidth = blHeight = blY = true;
						blX = (a_selectionchangedeventargs.Angle != 0.0F);
                        break;

                    case SelectionFrame.ChangeMode.Right:
                        blWidth = true;
                        break;

                    case SelectionFrame.ChangeMode.BottomRight:
                        blWidth = blHeight = true;
                        break;

                    case SelectionFrame.ChangeMode.Bottom:
                        blHeight = true;
                        break;

                    case SelectionFrame.ChangeMode.BottomLeft:
                        blWidth = blHeight = blX = true;
						blY = (a_selectionchangedeventargs.Angle != 0.0F);
                        break;

                    case SelectionFrame.ChangeMode.Left:
                        blX = blWidth = true;
						blY = (a_selectionchangedeventargs.Angle != 0.0F);
                        break;

                    case SelectionFrame.ChangeMode.Move:
                        blX = blY = true;
                        break;

                    case SelectionFrame.ChangeMode.Rotate:
                        blAngle = true;
                        break;

                    case SelectionFrame.ChangeMode.All:
                        blWidth = blHeight = blX = blY = blAngle = true;
                        break;

                    case SelectionFrame.ChangeMode.None:
                        break;
                }

                // If the driver can't rotate, this window is not changed
                if (blAngle &&
                    m_iStepAngle == 0)
                {
                    CurrentSelectionFrame.Angle = 0.0F;
                    blAngle = false; // Don't change it, it was reset.
                }

                // Take the new value and convert to the driver value
                int x = m_iDriverX;
                int y = m_iDriverY;
                int w = m_iDriverWidth;
                int h = m_iDriverHeight;
                int a = m_iDriverAngle;

                if (blAngle)
                {
                    // The frame angle is scaled to the driver's integer units and then truncated
                    // toward zero to a step multiple. With a step of 500, 1.23 becomes 12300 and
                    // then 12000.
                    a = (int)(a_selectionchangedeventargs.Angle * m_fAngleFactor);
                    // This is specified as 10000's of a degree
                    a -= (a % m_iStepAngle);
                    NotifySettingChanged("imageskewangle", a.ToString());
                }
                // These might influence y, so compute these first
                if (blWidth)
                {
                    w = To1200ths(a_selectionchangedeventargs.Rectangle.Width, true);
                    
                    // This is specified as 1200ths of an inch
                    if (m_iStepWidth != 0)
                    {
                        w -= (w % m_iStepWidth);
                    }

                    NotifySettingChanged("imagewidth", w.ToString());
                }
                if (blHeight)
                {
                    h = To1200ths(a_selectionchangedeventargs.Rectangle.Height, false);

                    // This is specified as 1200ths of an inch
                    if (m_iStepHeight != 0)
                    {
                        h -= (h % m_iStepHeight);
                    }

                    NotifySettingChanged("imageheight", h.ToString());
                }
                // Setting this will influence the result, but won't change the frame width
                if (blX)
                {
                    x = To1200ths(a_selectionchangedeventargs.Rectangle.X, true);
                    // This is specified as dots in the range values
                    if (m_iStepX != 0)
                    {
                        x -= (x % m_iStepX);
                    }

                    // Never right of the picture
					x = (int)Math.Max(x, GetMinXOffset(y, w, h, a));

                    NotifySettingChanged("imageoffsetx", x.ToString());
                }
                // Setting this will influence the result, but won't change the frame height
                if (blY)
                {
                    y = To1200ths(a_selectionchangedeventargs.Rectangle.Y, false);
                    // This is specified as dots in the range values
                    if (m_iStepY != 0)
                    {
                        y -= (y % m_iStepY);
                    }

                    // Never under the picture
					y = (int)Math.Max(y, GetMinYOffset(x, w, h, a));

                    NotifySettingChanged("imageoffsety", y.ToString());
                }
            }
        }

        private void NotifySettingChanged(string a_strSetting, string a_strValue)
        {
            if (a_strSetting == null)
            {
                Log.WriteMessage("Null argument: a_strSetting");
                throw new ArgumentNullException();
            }
            if (a_strValue == null)
            {
                Log.WriteMessage("Null argument: a_strValue");
                throw new ArgumentNullException();
            }
            OnSettingChanged(new SettingChangedEventArgs(a_strSetting, a_strValue));
        }

		// Using the actual graphics device, these calculations should be exact
        private int ToPixels(double a_dTwelveHundreths, bool a_blHorizonal)
        {
			float fPixelsPerUnit;
			using( Graphics grfx = this.CreateGraphics() )
			{
				if (a_blHorizonal)
				{
					fPixelsPerUnit = grfx.DpiX;
				}
				else
				{
				    fPixelsPerUnit = grfx.DpiY;
				}
			}
			double dPixels = Units.Convert( Units.Unit.TwelveHundredthsOfAnInch, Units.Unit.Pixels,
				a_dTwelveHundreths, fPixelsPerUnit);
			// Truncation loses up to one pixel, so a value converted to pixels and back may come
			// out slightly smaller.
			int iPixels = (int)dPixels;
            return iPixels;
        }

        private int To1200ths(double a_dPixels, bool a_blHorizonal)
        {
            float fPixelsPerUnit;
			using( Graphics grfx = this.CreateGraphics() )
			{
				if (a_blHorizonal)
				{
					fPixelsPerUnit = grfx.DpiX;
				}
				else
				{
				    fPixelsPerUnit = grfx.DpiY;
				}
			}
			double dUnit = Units.Convert(Units.Unit.Pixels, Units.Unit.TwelveHundredthsOfAnInch,
				a_dPixels, fPixelsPerUnit);
			int iUnit = (int)dUnit;
            return iUnit;
        }

        public int GetMinHeight()
        {
            return SelectionMinHeight;
        }

        public int GetMaxHeight()
        {
            return GetMaxHeight(m_iDriverX, m_iDriverY, m_iDriverWidth, m_iDriverAngle);
        }

        public int GetMinWidth()
        {
            return SelectionMinWidth;
        }

        public int GetMaxWidth()
        {
            return GetMaxWidth(m_iDriverX, m_iDriverY, m_iDriverHeight, m_iDriverAngle);
        }

        public int GetMinXOffset()
        {
            return GetMinXOffset(m_iDriverY, m_iDriverWidth, m_iDriverHeight, m_iDriverAngle);
        }

        public int GetMaxXOffset()
        {
            return GetMaxXOffset(m_iDriverY, m_iDriverWidth, m_iDriverHeight, m_iDriverAngle);
        }

        public int GetMinYOffset()
        {
            return GetMinYOffset(m_iDriverX, m_iDriverWidth, m_iDriverHeight, m_iDriverAngle);
        }

        public int GetMaxYOffset()
        {
            return GetMaxYOffset(m_iDriverX, m_iDriverWidth, m_iDriverHeight, m_iDriverAngle);
        }

        private int GetMinXOffset(int a_iYOffet, int a_iWidth, int a_iHeight, int a_iAngle)
        {
            if (a_iAngle <= 0)
            {
                return 0;
            }
			// The driver angle is in 1/10000 degree and is converted to radians. For example,
			// 300000 becomes 30 degrees, about 0.5236 rad, and a height of 1200 gives an offset of
			// 600.
			double dAngle = (double)a_iAngle * System.Math.PI / 180.0 / m_fAngleFactor;
			// Compute the possitive part of sin.  minus is used for the image
			double dOffset = - a_iHeight * System.Math.Sin(dAngle);
			// Take the ceiling of the minus to keep into the image
			dOffset = System.Math.Ceiling(-dOffset);
			// round out to step
			if (dOffset % m_iStepX != 0)
			{
				dOffset += m_iStepX - (dOffset % m_iStepX);
			}
			return (int)dOffset;
        }

        private int GetMaxXOffset(int a_iYOffet, int a_iWidth, int a_iHeight, int a_iAngle)
        {
			double dXMax; // Real image width in display pixels
			if (Image != null)
			{
				dXMax = Units.Convert(Units.Unit.Pixels, Units.Unit.TwelveHundredthsOfAnInch,
					Image.Width, Image.HorizontalResolution);
				// It might be cropped
				dXMax = Math.Min(dXMax, this.PhysicalWidth);
			}
			else
			{
				dXMax = this.PhysicalWidth;
			}
			double dAngle = (double)a_iAngle * System.Math.PI / 180.0 / m_fAngleFactor;
			// Compute the possitive part of sinesquare
			double dOffset1 = a_iWidth * System.Math.Cos(dAngle);
			dOffset1 = dXMax - dOffset1;
			// Compute the possitive part of sinesquare plus the negitive part of the square sine
			double dOffset2 = a_iWidth * System.Math.Cos(dAngle) - a_iHeight * System.Math.Sin(dAngle);
			dOffset2 = dXMax - dOffset2;
			double dOffset = Math.Min(dOffset1, dOffset2);
			dOffset = System.Math.Floor(dOffset);
			// Round down to step
			dOffset -= (dOffset % m_iStepX);
			// A negative result, which happens when the window is wider than the image, is clamped
			// to zero.
			return (int)(dOffset < 0.0 ? 0.0 : dOffset);
        }

        private int GetMinYOffset(int a_iXOffet, int a_iWidth, int a_iHeight, int a_iAngle)
        {
            if (a_iAngle >= 0)
            {
                return 0;
            }
			double dAngle = (double)a_iAngle * System.Math.PI / 180.0 / m_fAngleFactor;
			// Compute the negative part of sin
			double dOffset = a_iWidth * System.Math.Sin(dAngle);
			// Take the ceiling of the minus to keep into the image
			dOffset = System.Math.Ceiling(-dOffset);
			// round out to step
			if (dOffset % m_iStepY != 0)
			{
				dOffset += m_iStepY - (dOffset % m_iStepY);
			}
			return (int)dOffset;
        }

        private int GetMaxYOffset(int a_iXOffet, int a_iWidth, int a_iHeight, int a_iAngle)
        {
			double dYMax; // Real image width in display pixels
			if (Image != null)
			{
				dYMax = Units.Convert(Units.Unit.Pixels, Units.Unit.TwelveHundredthsOfAnInch,
					Image.Height, Image.VerticalResolution);
				// It might be cropped
				dYMax = Math.Min(dYMax, this.PhysicalHeight);
			}
			else
			{
				dYMax = this.PhysicalHeight;
			}
			double dAngle = (double)a_iAngle * System.Math.PI / 180.0 / m_fAngleFactor;
			// Compute the possitive part of sinesquare
			double dOffset1 = a_iHeight * System.Math.Cos(dAngle);
			dOffset1 = dYMax - dOffset1;
			// Compute the possitive part of cossine plus the possitive part of the square sine
			double dOffset2 = a_iWidth * System.Math.Sin(dAngle) + a_iHeight * System.Math.Cos(dAngle);
			dOffset2 = dYMax - dOffset2;
			double dOffset = Math.Min(dOffset1, dOffset2);
			dOffset = System.Math.Floor(dOffset);
			// Round down to step
			dOffset -= (dOffset % m_iStepY);
			return (int)(dOffset < 0.0 ? 0.0 : dOffset);
        }

        /// <summary>
        /// Get the maximum width in units x 1200ths for the current rectangle and angle.
        /// This means that the window is as large as possible, and can't be made any larger
        /// with the given offsets and angle.
        /// </summary>
        /// <param name="a_iXOffet">a_iXOffet</param>
        /// <param name="a_iYOffet">a_iYOffet</param>
        /// <param name="a_iHeight">a_iHeight</param>
        /// <param name="a_iAngle">a_iAngle</param>
        /// <returns>the maximum width</returns>
        private int GetMaxWidth(int a_iXOffet, int a_iYOffet, int a_iHeight, int a_iAngle)
        {
			double dXMax; // Real image width in display pixels
			double dYMax; // Real image height in display pixels
			if (Image != null)
			{
				dXMax = Units.Convert(Units.Unit.Pixels, Units.Unit.TwelveHundredthsOfAnInch,
					Image.Width, Image.HorizontalResolution);
				// It might be cropped
				dXMax = Math.Min(dXMax, this.PhysicalWidth);
				dYMax = Units.Convert(Units.Unit.Pixels, Units.Unit.TwelveHundredthsOfAnInch,
					Image.Height, Image.VerticalResolution);
				// It might be cropped
				dYMax = Math.Min(dYMax, this.PhysicalHeight);
			}
			else
			{
				dXMax = this.PhysicalWidth;
				dYMax = this.PhysicalHeight;
			}

			double dWidth;
			// At zero skew the window can reach the right edge. Otherwise the limit is the nearer
			// of two edges the rotated width runs into.
			if (a_iAngle == 0)
			{
				// The easy case
				dWidth = dXMax - a_iXOffet;
			}
			else
			{
				// Convert the angle to real angle
				double dAngle = (double)a_iAngle * System.Math.PI / 180.0 / m_fAngleFactor;
				// Find the cos (going along the width) and sin (going along the height)
				// Angle is reversed since the selection frame is going in the opposite direction
				// of the image
				double dCosW = Math.Abs(System.Math.Cos(dAngle));
				double dSinH = Math.Abs(System.Math.Sin(dAngle));

				// Where are the orgigins in the top and bottom coordinants
				double dOx = -a_iHeight * System.Math.Sin(dAngle) + a_iXOffet;
				double dOy = a_iHeight * System.Math.Cos(dAngle) + a_iYOffet;

				// Figure out which one will stay in the image
				if (dAngle < 0)
				{
					// Determined by y offset
					dWidth = a_iYOffet / dSinH;
					// Also determined by time to hit the right edge
					dWidth = Math.Min(dWidth, (dXMax - dOx) / dCosW);
				}
				else
				{
					// Determined by time to hit the right edge
					dWidth = (dXMax - a_iXOffet) / dCosW;
					// Also determined by time to hit the bottom edge
					dWidth = Math.Min(dWidth, (dYMax - dOy) / dSinH);
				}
			}
			dWidth = Math.Floor(dWidth);
			// Round down to step
			dWidth -= (dWidth % m_iStepWidth);
			return (int)dWidth;
        }
        /// <summary>
        /// Get the maximum height in units x 1200ths for the current rectangle and angle.
        /// This means that the window is as large as possible, and can't be made any larger
        /// with the given offsets and angle.
        /// </summary>
        /// <param name="a_iXOffet">a_iXOffet</param>
        /// <param name="a_iYOffet">a_iYOffet</param>
        /// <param name="a_iWidth">a_iWidth</param>
        /// <param name="a_iAngle">a_iAngle</param>
        /// <returns>the maximum height</returns>
        private int GetMaxHeight(int a_iXOffet, int a_iYOffet, int a_iWidth, int a_iAngle)
        {
			double dXMax; // Real image width in display pixels
			double dYMax; // Real image height in display pixels
			if (Image != null)
			{
				dXMax = Units.Convert(Units.Unit.Pixels, Units.Unit.TwelveHundredthsOfAnInch,
					Image.Width, Image.HorizontalResolution);
				// It might be cropped
				dXMax = Math.Min(dXMax, this.PhysicalWidth);
				dYMax = Units.Convert(Units.Unit.Pixels, Units.Unit.TwelveHundredthsOfAnInch,
					Image.Height, Image.VerticalResolution);
				// It might be cropped
				dYMax = Math.Min(dYMax, this.PhysicalHeight);
			}
			else
			{
				dXMax = this.PhysicalWidth;
				dYMax = this.PhysicalHeight;
			}

			double dHeight;
			// At zero skew the window can reach the bottom edge. Otherwise the nearer of two
			// limiting edges decides.
			if (a_iAngle == 0)
			{
				// The easy case
				dHeight = dYMax - a_iYOffet;
			}
			else
			{
				// Convert the angle to real angle
				double dAngle = (double)a_iAngle * System.Math.PI / 180.0 / m_fAngleFactor;
				// Find the cos (going along the width) and sin (going along the height)
				// Angle is reversed since the selection frame is going in the opposite direction
				// of the image
				double dCosW = Math.Abs(System.Math.Cos(dAngle));
				double dSinH = Math.Abs(System.Math.Sin(dAngle));

				// Where is this corner coordinate and also the origin in the width direction?
				double dOx = a_iWidth * System.Math.Cos(dAngle) + a_iXOffet;
				double dOy = a_iWidth * System.Math.Sin(dAngle) + a_iYOffet;

				// Figure out which one will stay in the image
				if (dAngle < 0)
				{
					// Determined by time to hit the right edge
					dHeight = (float)( (dXMax - dOx) / dSinH );
					// Also determined by time to hit the bottom edge
					dHeight = (float)Math.Min(dHeight, (dYMax - a_iYOffet) / dCosW);
				}
				else
				{
					// Determined by time to hit the bottom edge
					dHeight = (float)( (dYMax - dOy) / dCosW );
					// Also determined by x offset
					dHeight = (float)Math.Min(dHeight, a_iXOffet / dSinH);
				}
			}
			dHeight = Math.Floor(dHeight);
			// Round down to step
			dHeight -= (dHeight % m_iStepHeight);
			return (int)dHeight;
        }
        #endregion
        
        #region Public properties and overrides for 1200ths unit translation

		/// <summary>
		/// Base values are kept in screen pixels. These overrides present and accept 1200ths, so a
		/// setter followed by a getter may return a slightly smaller value because of truncation.
		/// </summary>
		public override double PhysicalWidth
		{
			get
			{
				return To1200ths(base.PhysicalWidth, true);
			}
			set
			{
				base.PhysicalWidth = ToPixels(value, true);
			}
		}

		public override double PhysicalHeight
		{
			get
			{
				return To1200ths(base.PhysicalHeight, false);
			}
			set
			{
				base.PhysicalHeight = ToPixels(value, false);
			}
		}

		public override int SelectionMinWidth
		{
			get
			{
				return To1200ths(base.SelectionMinWidth, true);
			}
			set
			{
				base.SelectionMinWidth = ToPixels(value, true);
			}
		}

		public override int SelectionMinHeight
		{
			get
			{
				return To1200ths(base.SelectionMinHeight, false);
			}
			set
			{
				base.SelectionMinHeight = ToPixels(value, false);
			}
		}

        /// <summary>
        /// This is set by code outside the control to mute change notifications in the same way
        /// SetValue does.
        /// </summary>
        public bool UpdatingFromDriver
        {
            get{return m_blUpdatingFromDriver;}
            set{m_blUpdatingFromDriver = value;}
        }
		#endregion Public properties and overrides for 1200ths unit translation
    }
}
