/*
 * Records which image edits were applied to a picture as six independent flags, each changeable
 * through the full constructor or its own property.
 */
namespace Inkjet.Core.Statistics
{
    /// <summary>
    /// ImageEditParameter.
    /// </summary>
    public class ImageEditParameter
    {
        /// <summary>
        /// Every flag starts false, so an instance from the parameterless constructor describes an
        /// image with no edits at all.
        /// </summary>
        bool m_VelnetoPerfectTouch = false;
        bool m_ColorRestoration = false;
        bool m_RedEyeFix = false;
        bool m_BrightnessAdjusted = false;
        bool m_ContrastAdjusted = false;
        bool m_SaturationAdjusted = false;

        /// <summary>
        /// ImageEditParameter Ctor.
        /// </summary>
        public ImageEditParameter()
        {
        }

        /// <summary>
        /// ImageEditParameter Ctor.
        /// </summary>
        public ImageEditParameter(bool velnetoPerfectTouch, bool colorRestoration, bool redEyeFix, bool brightnessAdjusted, bool constrastAdjusted, bool saturationAdjusted)
        {
            // The arguments map one-to-one in order; the fifth, spelled constrastAdjusted, sets
            // ContrastAdjusted.
            m_VelnetoPerfectTouch = velnetoPerfectTouch;
            m_ColorRestoration = colorRestoration;
            m_RedEyeFix = redEyeFix;
            m_BrightnessAdjusted = brightnessAdjusted;
            m_ContrastAdjusted = constrastAdjusted;
            m_SaturationAdjusted = saturationAdjusted;
        }

        /// <summary>
        /// VelnetoPerfectTouch.
        /// </summary>
        public bool VelnetoPerfectTouch
        {
            // Like the other five properties, this is a plain field accessor with no validation
            // and no change notification, so any caller holding the same instance sees every
            // update.
            get { return m_VelnetoPerfectTouch; }
            set { m_VelnetoPerfectTouch = value; }
        }
        /// <summary>
        /// ColorRestoration.
        /// </summary>
        public bool ColorRestoration
        {
            get { return m_ColorRestoration; }
            set { m_ColorRestoration = value; }
        }
        /// <summary>
        /// RedEyeFix.
        /// </summary>
        public bool RedEyeFix
        {
            get { return m_RedEyeFix; }
            set { m_RedEyeFix = value; }
        }
        /// <summary>
        /// BrightnessAdjusted.
        /// </summary>
        public bool BrightnessAdjusted
        {
            get { return m_BrightnessAdjusted; }
            set { m_BrightnessAdjusted = value; }
        }
        /// <summary>
        /// ContrastAdjusted.
        /// </summary>
        public bool ContrastAdjusted
        {
            get { return m_ContrastAdjusted; }
            set { m_ContrastAdjusted = value; }
        }
        /// <summary>
        /// SaturationAdjusted.
        /// </summary>
        public bool SaturationAdjusted
        {
            get { return m_SaturationAdjusted; }
            set { m_SaturationAdjusted = value; }
        }
    }
}
