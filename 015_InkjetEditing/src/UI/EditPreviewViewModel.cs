/*
 * Holds the state a preview view binds to: the shown bitmap, a zoom ratio kept between a minimum
 * and a maximum, pan offsets, crop and text box visibility, and the text box list with its current
 * entry. Each setter returns early on an unchanged value and otherwise raises a change
 * notification under the property's name. Changing either zoom bound re-clamps the current ratio.
 * SetBitmap swaps the image and can reset zoom and pan together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Microsoft.Win32;
using Inkjet.Core;
using Inkjet.Core.Media;

namespace Inkjet.Editing.UI
{
    public class EditPreviewViewModel : ObservableObject
    {
        public EditPreviewViewModel()
        {
            // Both bounds are still 0 here, so the setter clamps this 1 to 0 and ZoomRatio stays 0
            // until the bounds are set.
            ZoomRatio = 1;
            
        }

        #region properties

        private double m_ZoomRatio;

        private double m_MaxZoomRatio;

        private double m_MinZoomRatio;
        
        private Bitmap m_Bitmap;

        private double m_OffsetX;

        private double m_OffsetY;

        private bool m_CropVisible;

        private bool m_TextBoxVisible;

        /// <summary>
        /// A plain field, so changes to it raise no notification.
        /// </summary>
        public int selectedTextBox;

        private List<TextBoxInfo> m_TextStore = new List<TextBoxInfo>();

        private TextBoxInfo m_CurrentTextBox;

        public double ZoomRatio
        {
            get { return m_ZoomRatio; }
            set
            {
                // Max is applied first and Min last, so if Min exceeds Max, Min wins. With Min 0.5
                // and Max 4, a value of 10 becomes 4 and 0.1 becomes 0.5.
                value = Math.Min(MaxZoomRatio, value);
                value = Math.Max(MinZoomRatio, value);

                // Compares after clamping, so a request that clamps to the current ratio raises
                // nothing.
                if (m_ZoomRatio == value) return;
                m_ZoomRatio = value;
                RaisePropertyChanged("ZoomRatio");
            }
        }

        public double MaxZoomRatio
        {
            get { return m_MaxZoomRatio; }
            set
            {
                if (m_MaxZoomRatio == value) return;
                m_MaxZoomRatio = value;
                // Lowering the maximum below the current ratio pulls it down, for example ratio 3
                // with Max set to 2 gives 2. The ZoomRatio notification fires before the
                // MaxZoomRatio one.
                ZoomRatio = Math.Min(ZoomRatio, m_MaxZoomRatio);
                RaisePropertyChanged("MaxZoomRatio");
            }
        }

        public double MinZoomRatio
        {
            get { return m_MinZoomRatio; }
            set
            {
                if (m_MinZoomRatio == value) return;
                m_MinZoomRatio = value;
                // Raising the minimum above the current ratio pushes it up, the mirror of the
                // MaxZoomRatio setter.
                ZoomRatio = Math.Max(ZoomRatio, m_MinZoomRatio);
                RaisePropertyChanged("MinZoomRatio");
            }
        }

        /// <summary>
        /// Read-only; only SetBitmap changes the image and raises its notification.
        /// </summary>
        public Bitmap Bitmap { get { return m_Bitmap; } }

        public double OffsetX
        {
            get { return m_OffsetX; }
            set
            {
                if (m_OffsetX == value) return;
                m_OffsetX = value;
                RaisePropertyChanged("OffsetX");
            }
        }

        public double OffsetY
        {
            get { return m_OffsetY; }
            set
            {
                if (m_OffsetY == value) return;
                m_OffsetY = value;
                RaisePropertyChanged("OffsetY");
            }
        }

        #endregion


        public List<TextBoxInfo> TextStore 
        {
            get { return m_TextStore; }
            set 
            {
                // Reference comparison, so adding to or removing from the same list raises no
                // notification.
                if(value == m_TextStore)
                    return;

                m_TextStore = value;
                RaisePropertyChanged("TextStore");
            }
        }
        public TextBoxInfo CurrentTextBox
        {
            get { return m_CurrentTextBox; }
            set 
            {
                if (m_CurrentTextBox == value)
                    return;

                m_CurrentTextBox = value;
                RaisePropertyChanged("CurrentTextBox");
            }
        }
        public EditViewModel Parent { get; set; }
        public void SetBitmap(Bitmap bitmap, bool resetLayout)
        {
            m_Bitmap = bitmap;
            RaisePropertyChanged("Bitmap");
            // When false, zoom and offsets carry over from the previous image.
            if (resetLayout)
            {
                // Still goes through clamping, so if 1 lies outside the bounds the nearer bound is
                // used.
                ZoomRatio = 1;
                // The chain assigns OffsetY first, then OffsetX, each raising its own notification
                // if it changed.
                OffsetX = OffsetY = 0;
            }
        }

        /// <summary>
        /// Check visibility of crop rectangle
        /// </summary>
        public bool CropVisible
        {
            get { return m_CropVisible; }
            set
            {
                if (m_CropVisible == value) return;
                m_CropVisible = value;
                RaisePropertyChanged("CropVisible");
            }
        }


        /// <summary>
        /// Check visibility of text boxes
        /// </summary>
        public bool TextBoxVisible
        {
            get { return m_TextBoxVisible; }
            set 
            {
                if (m_TextBoxVisible == value)
                    return;

                m_TextBoxVisible = value;
                RaisePropertyChanged("TextBoxVisible");
            }
        }
        /// <summary>
        /// Returns true when the subType is the baseType or derives from it.
        /// </summary>
        /// <param name="baseType">The base type.</param>
        /// <param name="subType">The type to check.</param>
        /// <returns>True when the subType is the baseType or derives from it; else false.</returns>
        private static bool IsSubType(Type baseType, Type subType)
        {
            if (baseType == null) throw new ArgumentNullException("baseType");
            if (subType == null) throw new ArgumentNullException("subType");

            // Walks the BaseType chain up to its null end, so only class inheritance is matched;
            // implemented interfaces never are.
            while (subType != null)
            {
                if (subType == baseType) return true;
                subType = subType.BaseType;
            }
            return false;
        }
    }
}
