/*
 * Holds two UI state flags, one for a preview form and one for a model form, plus an untyped
 * dialog object. The Check methods only report the flags, and nothing here raises events or
 * validates the dialog instance.
 */
using Inkjet.Core;

namespace Inkjet.Core
{
    public class JumpManager
    {
        public bool isPreviewForm
        {
            get { return m_isPreviewForm; }
            set
            {
                if (m_isPreviewForm == value)
                {
                    return;
                }
                m_isPreviewForm = value;
            }
        }

        public bool isModelForm
        {
            get { return m_isModelForm; }
            set
            {
                if (m_isModelForm == value)
                {
                    return;
                }
                m_isModelForm = value;
            }
        }

        /// <summary>
        /// Stored as a plain object reference with no type check, so callers cast it back
        /// themselves.
        /// </summary>
        public object DialogInstance
        {
            get { return m_DialogInstance; }
            set
            {
                m_DialogInstance = value;
            }
        }

        #region Operation

        public bool CheckPreviewForm()
        {
            if (m_isPreviewForm)
            {
                return true;
            }
            return false;
        }

        public bool CheckModelForm()
        {
            if (m_isModelForm)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both flags start false, so the Check methods return false until a setter runs.
        /// </summary>
        private bool m_isPreviewForm = false;
        private bool m_isModelForm = false;
        private object m_DialogInstance = null;

        #endregion


    }
}
