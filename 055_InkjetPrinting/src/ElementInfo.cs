/*
 * Holds one element's view adjustments: an offset, a zoom step clamped to -10..10 with a fixed
 * ratio of 1.1, and a user rotation. ElementInfoChanged is raised only when a setter or Reset
 * actually changes a value. Each instance registers under a sequential index in a static, weakly
 * referenced registry, so flipping the static AddBorder flag raises the event on every instance
 * still alive. Element subscribes to this event and relays it as its own ElementChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Inkjet.Printing
{
    public class ElementInfo
    {
        private const float m_BorderWidth = 0.15f;
        /// <summary>
        /// Incremented only under the registry lock, so instances built on different threads
        /// receive distinct keys.
        /// </summary>
        private static uint gElementInfosIndex = 0;
        /// <summary>
        /// This is a static registry, so a change to AddBorder can notify every live instance. The
        /// finalizer removes each entry, and the dictionary holds only a weak reference to every
        /// instance.
        /// </summary>
        private static readonly Dictionary<uint, WeakReference> gElementInfos = new Dictionary<uint, WeakReference>();
        private PointF m_Offset;
        private int m_ZoomValue;
        private int m_UserRotateValue;
        /// <summary>
        /// Render raises this to the power of ZoomValue, so the limits of 10 and -10 scale the
        /// image by about 2.59 and 0.386.
        /// </summary>
        private const float m_ZoomRatio = 1.1f;
        private static readonly int m_ZoomCelling = 10;
        private static readonly int m_ZoomFloor = -10;
        private readonly uint m_Index;
        private static Boolean gbAddBorder = false;


        public ElementInfo()
        {
            lock (gElementInfos)
            {
                m_Index = gElementInfosIndex++;
                gElementInfos.Add(m_Index, new WeakReference(this));
            }
        }

        /// <summary>
        /// Removal takes the same lock as registration because finalizers run on their own thread.
        /// </summary>
        ~ElementInfo()
        {
            lock (gElementInfos)
            {
                gElementInfos.Remove(m_Index);
            }
        }

        public static bool AddBorder
        {
            get { return gbAddBorder; }
            set
            {
                if (gbAddBorder != value)
                {
                    gbAddBorder = value;
                    List<WeakReference> items;
                    lock (gElementInfos)
                    {
                        // The values are copied under the lock and handlers are called after it is
                        // released, so no handler runs while the registry is locked. Targets
                        // already collected read as null and are skipped.
                        items = new List<WeakReference>(gElementInfos.Values);
                    }
                    foreach (WeakReference item in items)
                    {
                        ElementInfo info = item.Target as ElementInfo;
                        if (info != null && info.ElementInfoChanged != null)
                        {
                            info.ElementInfoChanged(info);
                        }
                    }
                }
            }
        }

        public PointF Offset
        {
            get { return m_Offset; }
            set
            {
                if (m_Offset != value)
                {
                    m_Offset = value;
                    if (ElementInfoChanged != null)
                    {
                        ElementInfoChanged(this);
                    }
                }
            }
        }

        public float ZoomRatio
        {
            get { return m_ZoomRatio; }            
        }

        public int ZoomValue
        {
            get { return m_ZoomValue; }
            set
            {
                int zoomValue;

                // Out-of-range input is clamped rather than rejected: 15 is stored as 10 and -12
                // as -10. The event fires only when the stored value changes, so setting 12 while
                // already at 10 raises nothing.
                if (value <= ZoomCeiling && value >= ZoomFloor)
                {
                    zoomValue = value;
                }
                else if (value < ZoomFloor)
                {
                    zoomValue = ZoomFloor;
                }
                else
                {
                    zoomValue = ZoomCeiling;
                }

                if (m_ZoomValue != zoomValue)
                {
                    m_ZoomValue = zoomValue;
                    if (ElementInfoChanged != null)
                    {
                        ElementInfoChanged(this);
                    }
                }
            }
        }

        public int UserRotateValue
        {
            get { return m_UserRotateValue; }
            set
            {
                // Any integer is stored without normalising; Render adds 90 for rotated layouts
                // and passes the result to RotateTransform as degrees.
                if (m_UserRotateValue != value)
                {
                    m_UserRotateValue = value;
                    if (ElementInfoChanged != null)
                    {
                        ElementInfoChanged(this);
                    }
                }
            }
        }

        public static int ZoomCeiling
        {
            get { return m_ZoomCelling; }
        }

        public static int ZoomFloor
        {
            get { return m_ZoomFloor; }
        }

        public Boolean CanZoomIn
        {
            // Both tests use the same bounds as the ZoomValue clamp, so they turn false once a
            // further step would be clamped away.
            get { return ZoomValue < ZoomCeiling; }
        }

        public Boolean CanZoomOut
        {
            get { return ZoomValue > ZoomFloor; }
        }

        public void Reset()
        {
            PointF resetOffset = new PointF(0, 0);
            int resetZoomValue = 0;
            int resetRotateValue = 0;
            // All three fields are compared before any is cleared, and the fields are set directly
            // rather than through the setters, so at most one event fires instead of up to three.
            Boolean bFaceChanged = (resetOffset != m_Offset) || (resetZoomValue != m_ZoomValue) || (resetRotateValue != m_UserRotateValue);
            m_Offset = resetOffset;
            m_ZoomValue = resetZoomValue;
            m_UserRotateValue = resetRotateValue;
            if (bFaceChanged && ElementInfoChanged != null)
            {
                ElementInfoChanged(this);
            }
        }

        public delegate void ElementInfoChangedHandler(ElementInfo elementInfo);

        public event ElementInfoChangedHandler ElementInfoChanged;
    }
}
