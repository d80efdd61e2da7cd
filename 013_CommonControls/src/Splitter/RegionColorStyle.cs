/*
 * Holds the gradient fill settings an owning control reads when it paints itself. The settings are
 * two colours, whether they blend, and an angle. Each setter stores the new value only when it
 * differs from the current one, and then asks the owner to repaint. A null owner is allowed, and
 * its values are simply kept. ExpandableObjectConverter lets a property grid show the object as an
 * expandable node.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace CommonControls.Splitter
{
    /// <summary>
    /// 图形颜色样式
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class RegionColorStyle
    {
        /// <summary>
        /// The owner is kept only so that later property changes can trigger a repaint.
        /// </summary>
        public RegionColorStyle(Control owner)
        {
            m_Owner = owner;
        }

        /// <summary>
        /// true,两种颜色混合;false,只取第一中颜色
        /// </summary>
        public bool IsGradient
        {
            get { return m_IsGradient; }
            set
            {
                if (m_IsGradient == value)
                {
                    return;
                }

                m_IsGradient = value;
                RefreshOwner();
            }
        }

        /// <summary>
        /// 第一种颜色
        /// </summary>
        public Color Color1
        {
            get { return m_Color1; }
            set
            {
                if (m_Color1 == value)
                {
                    return;
                }

                m_Color1 = value;
                RefreshOwner();
            }
        }

        /// <summary>
        /// 第二种颜色
        /// </summary>
        public Color Color2
        {
            get { return m_Color2; }
            set
            {
                if (m_Color2 == value)
                {
                    return;
                }

                m_Color2 = value;
                RefreshOwner();
            }
        }

        /// <summary>
        /// 倾斜角度
        /// </summary>
        public float GradientAngle
        {
            get { return m_GradientAngle; }
            set
            {
                if (GradientAngle == value)
                {
                    return;
                }

                m_GradientAngle = value;
                RefreshOwner();
            }
        }

        /// <summary>
        /// Invalidate followed by Refresh repaints the owner at once. Setting several properties
        /// one after another therefore repaints once per property that actually changed.
        /// </summary>
        private void RefreshOwner()
        {
            if (m_Owner != null)
            {
                m_Owner.Invalidate();
                m_Owner.Refresh();
            }
        }

        private bool m_IsGradient;
        private Color m_Color1;
        private Color m_Color2;
        private float m_GradientAngle;
        private Control m_Owner;
    }
}
