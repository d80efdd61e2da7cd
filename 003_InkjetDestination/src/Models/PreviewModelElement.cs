/*
 * Adapts either a print layout Element or a Core.Media MediaElement to one set of preview
 * properties. With an Element, the zoom, rotation and offset members read and write the element's
 * ElementInfo, and the element's change event is forwarded as PropertyChanged. With a
 * MediaElement, only Image and ImagePath give real values; the other getters return zero, false or
 * empty, and their setters do nothing. The constructor that was used fixes the mode for the
 * object's lifetime.
 */
using Inkjet.Printing;
using System.Drawing;

namespace Inkjet.Destination.Models
{
    /// <summary>
    /// Wraps a print Element or a MediaElement for preview.
    /// </summary>
    public class PreviewModelElement : Inkjet.Core.ObservableObject
    {
        /// <summary>
        /// Set only by the Element constructor. Whether it is null decides the mode for every
        /// member.
        /// </summary>
        private Element m_Element;
        private ElementInfo m_FakeElementInfo;
        private Inkjet.Core.Media.MediaElement m_FakeElement;

        public PreviewModelElement(Element element)
        {
            m_Element = element;
            m_Element.ElementChanged += new Element.ElementChangedHandler(m_Element_ElementChanged);
        }
        private void m_Element_ElementChanged(Inkjet.Printing.Element element)
        {
            // Only these four names are raised, so bindings to Offset, LayoutRotateAngle,
            // CanZoomIn or CanZoomOut are not refreshed by an element change.
            RaisePropertyChanged("ZoomValue");
            RaisePropertyChanged("OffsetX");
            RaisePropertyChanged("OffsetY");
            RaisePropertyChanged("RotateAngle");
        }

        /// <summary>
        /// Media mode: nothing here subscribes to changes of the media element.
        /// </summary>
        public PreviewModelElement(Inkjet.Core.Media.MediaElement element)
        {
            m_FakeElement = element;
            m_FakeElementInfo = new ElementInfo();
        }

        /// <summary>
        /// Whether the instance was constructed with a print Element or with MediaElement.
        /// </summary>
        private bool IsPrintPreviewMode
        {
            get
            {
                return m_Element != null;
            }
        }

        public Bitmap Image
        {
            get
            {
                if (IsPrintPreviewMode)
                {
                    if (m_Element != null)
                    {
                        // Asks Document for a bitmap of the element's image path with the Preview
                        // request type, and casts the result to Bitmap.
                        return (Bitmap)(Document.RequestImageBitmap(m_Element.ElementImage, RequestImageBitmapType.Preview));
                    }
                }
                else
                {
                    if (m_FakeElement != null)
                    {
                        // An Image returns GetEditedBitmap. Any other media element asks its
                        // ElementSource for a bitmap of itself.
                        if (m_FakeElement is Inkjet.Core.Media.Image)
                        {
                            return ((Inkjet.Core.Media.Image)(object)m_FakeElement).GetEditedBitmap();
                        }
                        else
                        {
                            return m_FakeElement.ElementSource.GetBitmap(m_FakeElement);
                        }
                    }
                }

                return null;
            }
        }

        public string ImagePath
        {
            get
            {
                if (IsPrintPreviewMode)
                {
                    if (m_Element != null)
                    {
                        return m_Element.ElementImage;
                    }
                }
                else
                {
                    if (m_FakeElement != null)
                    {
                        return m_FakeElement.Path;
                    }
                }

                return null;
            }
        }

        public int ZoomMax
        {
            get
            {
                if (m_Element != null)
                {
                    // Both zoom bounds come from static ElementInfo limits, so they are the same
                    // for every element. In media mode both are 0.
                    return ElementInfo.ZoomCeiling;
                }
                return 0;
            }
        }

        public int ZoomMin
        {
            get
            {
                if (m_Element != null)
                {
                    return ElementInfo.ZoomFloor;
                }
                return 0;
            }
        }

        public bool CanZoomIn
        {
            get
            {
                return (m_Element != null && m_Element.ElementInfo.CanZoomIn);
            }
        }

        public bool CanZoomOut
        {
            get
            {
                return (m_Element != null && m_Element.ElementInfo.CanZoomOut);
            }
        }

        public int ZoomValue
        {
            get
            {
                if (m_Element != null)
                {
                    return m_Element.ElementInfo.ZoomValue;
                }

                return 0;
            }

            set
            {
                // Out-of-range values are ignored, not clamped, so a value above ZoomMax or below
                // ZoomMin leaves the zoom as it was. In media mode only 0 passes this check, and
                // then there is no element to write to.
                if (value <= ZoomMax && value >= ZoomMin)
                {
                    if (m_Element != null)
                    {
                        m_Element.ElementInfo.ZoomValue = value;
                    }
                }
            }
        }

        public int RotateAngle
        {
            get
            {
                if (m_Element != null)
                {
                    return m_Element.ElementInfo.UserRotateValue;
                }
                return 0;
            }

            set
            {
                if (m_Element != null)
                {
                    m_Element.ElementInfo.UserRotateValue = value;
                }
            }
        }

        public int LayoutRotateAngle
        {
            get
            {
                // Returns the same UserRotateValue as RotateAngle, but this property is read-only.
                if (m_Element != null)
                {
                    return m_Element.ElementInfo.UserRotateValue;
                }
                return 0;
            }
        }

        public SizeF Offset
        {
            get
            {
                if (m_Element != null)
                {
                    // The PointF X and Y become the SizeF Width and Height, and the setter maps
                    // them back the same way.
                    return new SizeF(m_Element.ElementInfo.Offset.X, m_Element.ElementInfo.Offset.Y);
                }
                return SizeF.Empty;
            }

            set
            {
                if (m_Element != null)
                {
                    m_Element.ElementInfo.Offset = new PointF(value.Width, value.Height);
                }
            }
        }

        public float OffsetX
        {
            get
            {
                if (m_Element != null)
                {
                    return m_Element.ElementInfo.Offset.X;
                }
                return 0;
            }

            set
            {
                if (m_Element != null)
                {
                    // Each axis setter rebuilds the point from the new value and the current other
                    // coordinate. For example, setting OffsetX leaves Y as it was.
                    m_Element.ElementInfo.Offset = new PointF(value, m_Element.ElementInfo.Offset.Y);
                }
            }
        }

        public float OffsetY
        {
            get
            {
                if (m_Element != null)
                {
                    return m_Element.ElementInfo.Offset.Y;
                }
                return 0;
            }

            set
            {
                if (m_Element != null)
                {
                    m_Element.ElementInfo.Offset = new PointF(m_Element.ElementInfo.Offset.X, value);
                }
            }
        }
    }
}
