/*
 * Holds the parameters for a frame tag filter: a list of frame tags and one intended tag, which
 * can be replaced later.
 */
using System.Collections.Generic;
using Inkjet.VideoPrinting.Editing;
using Inkjet.Core.Media;

namespace Inkjet.VideoPrinting.Filters
{
    class FrameTagFilterParams : IEditParameter
    {
        private List<string> m_frameTag;
        private string m_intendTag;

        public FrameTagFilterParams(List<string> FrameTag,string intendTag)
        {
            // The caller's list is stored by reference, so later changes the caller makes to that
            // list show up in FrameTagList.
            m_frameTag = FrameTag;
            m_intendTag = intendTag;
        }

        public List<string> FrameTagList
        {
            get { return m_frameTag; }
        }

        public string IntendFrameTag
        {
            get { return m_intendTag; }
            set { m_intendTag = value; }
        }

    }
}
