/*
 * Stores, for one scan preview, the rectangle of each retical's rotate handle. The dictionary is
 * created once and exposed by reference so it can be filled in place.
 */
namespace CommonControls.ScanPreview
{
    using System.Collections.Generic;
    using System.Drawing;

    using CommonControls.Reticals;

    class ScanPreviewPresentationInfo : IControlPresentationInfo
    {
        public Dictionary<Retical, RectangleF> RotateHandleRegions
        {
            get
            {
                return m_RotateHandleRegions;
            }
        }

        private Dictionary<Retical, RectangleF> m_RotateHandleRegions = new Dictionary<Retical, RectangleF>();
    }
}
