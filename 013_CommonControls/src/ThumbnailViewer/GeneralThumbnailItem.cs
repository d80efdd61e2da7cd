/*
 * Adapts an IVisibleItem to a ThumbnailItem. It loads the item's thumbnail on demand, caches it on
 * the visible item and builds tooltip text from the item's properties. GetThumbnail only calls
 * LoadThumbnail when no thumbnail is cached. LoadThumbnail lets one load run at a time through the
 * m_bIsLoading flag, replaces and disposes the old bitmap, and puts the corrupted-image resource
 * in place when loading fails. m_bSurpass keeps the item's own thumbnail assignment from being
 * echoed as a ThumbnailChanged notification. Clones share one visible item and one reference
 * counter, and only the last clone disposed disposes the visible item.
 */
using System;
using System.Text;
using System.Drawing;
using Inkjet.Core;
using Inkjet.Diagnostics.Logging;
using Inkjet.Core.Media;
using Inkjet.Utilities;

namespace CommonControls.ThumbnailViewer
{
    using Image = System.Drawing.Image;
  public class GeneralThumbnailItem : ThumbnailItem
  {
    #region Fields (9)

    private static readonly Image PreloadThumbnail = Properties.Resources.ThumbnailPlaceHolder;
    private static readonly Bitmap CorruptedThumbnail = Properties.Resources.CorruptedImage;
    private IVisibleItem m_VisibleItem;
    /// <summary>
    /// Receives the zoom ratio from CreateThumbnail; set to 1 when the visible item already carries
    /// a thumbnail at construction.
    /// </summary>
    private double m_dZoomRation;
    /// <summary>
    /// True only while LoadThumbnail assigns the new bitmap itself; the change handler and
    /// GetThumbnail check it.
    /// </summary>
    private bool m_bSurpass;
    /// <summary>
    /// Volatile so the wait loop in LoadThumbnail re-reads it on every pass.
    /// </summary>
    private volatile bool m_bIsLoading;
    private bool m_bIsSelecting = false;
    private readonly int HighResolutionScanThreshold = 1200;
    /// <summary>
    /// A one-element array so the original and all its clones share one counter by reference; it
    /// starts at 1 for the original.
    /// </summary>
    private int[] m_VisibleItemRefCount;
    #endregion Fields

    #region Constructors (2)

    public GeneralThumbnailItem(IVisibleItem visibleItem)
      : base(visibleItem.ToString(), visibleItem)
    {
      m_VisibleItem = visibleItem;
      this.Name = m_VisibleItem.Name;
      this.Available = m_VisibleItem.Available;
      m_VisibleItem.ThumbnailChanged += new EventHandler(m_VisibleItem_ThumbnailChanged);
      m_VisibleItemRefCount = new int[] { 1 };

      if (m_VisibleItem.Thumbnail != null)
      {
        m_dZoomRation = 1;
      }

    }

    void m_VisibleItem_ThumbnailChanged(object sender, EventArgs e)
    {
      if (m_bSurpass)
      {
        return;
      }
      this.OnThumbnailChanged();
    }

    public GeneralThumbnailItem(GeneralThumbnailItem item)
      : base(item)
    {
      m_VisibleItem = item.m_VisibleItem;
      this.ThumbnailLoaded = item.ThumbnailLoaded;
      m_VisibleItemRefCount = item.m_VisibleItemRefCount;
      // Atomic increment of the shared count: an original plus two clones gives 3.
      System.Threading.Interlocked.Increment(ref m_VisibleItemRefCount[0]);
    }

    #endregion Constructors

    #region Methods (4)

    public override Image GetThumbnail(Size thumbnailSize)
    {
      // During LoadThumbnail's own assignment, returns the current bitmap without starting another
      // load.
      if (m_bSurpass)
      {
        return m_VisibleItem.Thumbnail;
      }

      if (m_VisibleItem != null && m_VisibleItem.Thumbnail == null)
      {
        // A null result, as from the wait timeout, leaves Thumbnail null, so a later call tries
        // again.
        m_VisibleItem.Thumbnail = LoadThumbnail(thumbnailSize) as Bitmap;
      }

      return m_VisibleItem.Thumbnail;
    }

    public override Image GetImage(Size bitmapSize)
    {
      return this.GetThumbnail(bitmapSize);
    }

    public override Image LoadThumbnail(Size thumbnailSize)
    {
      lock (this)
      {
        var timeoutLimitSpan = new HiPerfTimer();
        timeoutLimitSpan.Start();
        // Other callers wait here while a load is in progress, pumping messages with DoEvents;
        // once the timer's Peek exceeds 15 the caller gives up and gets null.
        while (m_bIsLoading)
        {
          System.Windows.Forms.Application.DoEvents();
          //if user set a filter,there may be lots of thumbnails load, so here set a time limit
          if (timeoutLimitSpan.Peek() > 15)
          {
            timeoutLimitSpan.Stop();
            return null;
          }
        }

        // Set inside the lock so only one caller gets past the wait; the finally block clears it.
        m_bIsLoading = true;
      }

      try
      {
        if (m_VisibleItem == null)
        {
          return Properties.Resources.CorruptedImage;
        }

        if (m_VisibleItem.Thumbnail == null || !ThumbnailLoaded)
        {
          try
          {
            Bitmap bmp = null;
            var scanData = ServiceLocator.Current.GetService<IScanData>();
            // When the IScanData service reports high resolution, a fixed 1024x1024 thumbnail is
            // requested and thumbnailSize is ignored.
            if (scanData != null && scanData.IsHighResolution)
            {
              bmp = m_VisibleItem.CreateThumbnail(new Size(1024, 1024), out m_dZoomRation);
            }
            else
            {
              bmp = m_VisibleItem.CreateThumbnail(thumbnailSize, out m_dZoomRation);
            }

            //dispose old thumbnail
            if (m_VisibleItem.Thumbnail != null && m_VisibleItem.Thumbnail != bmp)
            {
              var thumbnail = m_VisibleItem.Thumbnail;
              thumbnail.Dispose();
              thumbnail = null;
            }

            // If the visible item raises ThumbnailChanged during this assignment, the handler
            // ignores it.
            m_bSurpass = true;
            m_VisibleItem.Thumbnail = bmp;
            m_bSurpass = false;
          }
          catch(InvalidOperationException)
          {
          }
          catch (Exception ex)
          {
            if (m_VisibleItem == null)
            {
              return Properties.Resources.CorruptedImage;
            }
            // Any failure other than InvalidOperationException marks both the visible item and
            // this item unavailable and logs a warning.
            m_VisibleItem.Thumbnail = Properties.Resources.CorruptedImage;
            m_VisibleItem.Available = false;
            this.Available = false;
            LoggerManager.Write(ex, Category.Warning, this);
          }

          if (m_VisibleItem == null)
          {
            return Properties.Resources.CorruptedImage;
          }

          // A load that still produced nothing is treated as corrupted, even after an
          // InvalidOperationException.
          if (m_VisibleItem.Thumbnail == null)
          {
             m_VisibleItem.Thumbnail = Properties.Resources.CorruptedImage;
             m_VisibleItem.Available = false;
             this.Available = false;
          }
        }
      }
      finally
      {
        // Runs on every path, including the early returns, so ThumbnailLoaded becomes true even
        // when loading failed and selection does not retry it.
        this.ThumbnailLoaded = true;
        m_bIsLoading = false;
      }

      return m_VisibleItem.Thumbnail;
    }

    public override bool Selected
    {
      get
      {
        return base.Selected;
      }
      set
      {
        // A nested set while one is in progress is ignored.
        if (m_bIsSelecting)
        {
          return;
        }

        m_bIsSelecting = true;

        try
        {
          if (value == this.Selected)
          {
            return;
          }

          if (value)
          {
            // Selecting first loads the thumbnail if needed; a load that marks the item
            // unavailable blocks selection, while deselecting always goes through.
            if (!ThumbnailLoaded)
            {
              this.LoadThumbnail(MediaFile.ThumbnailSize);
            }

            if (!this.Available)
            {
              return;
            }
          }

          base.Selected = value;
        }
        finally
        {
          m_bIsSelecting = false;
        }
      }
    }


    public override object Clone()
    {
      // The clone shares the visible item rather than copying it.
      return this.CloneItem();
    }

    public override ThumbnailItem CloneItem()
    {
      GeneralThumbnailItem item = new GeneralThumbnailItem(this);
      return item;
    }
    #endregion Methods

    #region Methods

    /// <summary>
    /// Returns a string that represents the current component.
    /// </summary>
    /// <returns>A string that represents the current component.</returns>
    public override string ToString()
    {
      StringBuilder stringBuilder = new StringBuilder();

      if (!this.Available)
      {
        // An unavailable item shows only the not-supported text.
        stringBuilder.AppendFormat(Properties.Resources.FileNotSupport);

        return stringBuilder.ToString().Trim();
      }

      if (!string.IsNullOrEmpty(this.Name))
      {
        stringBuilder.AppendFormat(Properties.Resources.NameToolTipFormat, this.Name);
        stringBuilder.AppendLine();
      }

      // date taken
      try
      {
        // Each property sits in its own try, so a missing or wrongly typed value only drops its
        // line.
        if (m_VisibleItem.Properties.Keys.Contains("DateTaken"))
        {
          stringBuilder.AppendFormat(Properties.Resources.DateTakenToolTipFormat, m_VisibleItem.Properties["DateTaken"]);
        }
      }
      catch (Exception)
      {
      }

      // dimensions
      try
      {
        if (m_VisibleItem.Properties.Keys.Contains("Dimensions"))
        {
          Size dimensions = (Size)m_VisibleItem.Properties["Dimensions"];
          stringBuilder.AppendLine();
          stringBuilder.AppendFormat(Properties.Resources.DimensionsToolTipFormat, dimensions.Width, dimensions.Height);
        }
      }
      catch (Exception)
      {
      }

      //file size
      try
      {
        if (m_VisibleItem.Properties.Keys.Contains("FileSize"))
        {
          // FileSize must be a boxed long or the cast throws and the line is skipped; sizes of 0
          // or below are left out.
          long fileSizeBytes = (long)m_VisibleItem.Properties["FileSize"];
          if (fileSizeBytes > 0)
          {
            stringBuilder.AppendLine();
            string fileSizeString = GetFileSizeString(fileSizeBytes);
            stringBuilder.AppendFormat(Properties.Resources.FileSizeToolTipFormat, fileSizeString);
          }
        }
      }
      catch (Exception)
      {
      }

      return stringBuilder.ToString().Trim();
    }

    protected override void Dispose(bool disposing)
    {
      var tempVisibleItem = m_VisibleItem;

      if (m_VisibleItem == null) // m_VisibleItem should not be null
      {
        return;
      }

      // Unsubscribes before the shared count is decremented, so a disposed clone no longer
      // forwards change events.
      m_VisibleItem.ThumbnailChanged -= new EventHandler(m_VisibleItem_ThumbnailChanged);

      if (tempVisibleItem != null)
      {
        // The visible item is shared with clones, so it is disposed only when the last of them
        // is disposed.
        if (System.Threading.Interlocked.Decrement(ref m_VisibleItemRefCount[0]) == 0)
        {
          tempVisibleItem.Dispose();
        }
        tempVisibleItem = null;
      }

      // Leaves the item unloaded with no visible item.
      this.ThumbnailLoaded = false;
      this.m_VisibleItem = null;

      base.Dispose(disposing);
    }

    /// <summary>
    /// Divides by 1024 until the size drops below 1024 and picks the unit from the number of
    /// divisions: 1,572,864 bytes becomes 1536, then 1.5, index 2, MegaByte.
    /// </summary>
    private static string GetFileSizeString(long bytes)
    {
      int index = 0;
      double size = bytes;
      while (size >= 1024.0d)
      {
        size = size / 1024.0;
        index++;
      }

      string unit;
      switch (index)
      {
        case 0:
          unit = size > 1.0 ? Properties.Resources.Bytes : Properties.Resources.Bytes;
          break;

        case 1:
          unit = Properties.Resources.KiloByte;
          break;

        case 2:
          unit = Properties.Resources.MegaByte;
          break;

        case 3:
          unit = Properties.Resources.GigaByte;
          break;

        default:
          unit = Properties.Resources.Bytes;
          break;
      }

      // Rounded to two decimals before formatting, so 1.4999 KB shows as 1.5.
      size = Math.Round(size, 2);
      return string.Format(Properties.Resources.FileSizeFormat, size, unit);
    }

    #endregion Methods
  }
}
