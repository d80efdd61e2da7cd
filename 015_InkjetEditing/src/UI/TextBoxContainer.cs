/*
 * Bundles the state of one text box on the edit page: its TextBoxInfo model, a
 * BoundsPresentationInfo with the rotate button area, a list of row integers, and caret and focus
 * flags, with the objects created fresh by the constructor.
 */
using System.Collections.Generic;
using CommonControls;
using Inkjet.Core.Media;

namespace Inkjet.Editing.UI
{
    internal class TextBoxContainer
    {
        private List<int> m_RowList = new List<int>();

        public TextBoxContainer()
        {
            TextBoxInfo = new TextBoxInfo();
            BoundsPresentationInfo = new BoundsPresentationInfo();
            RowList = new List<int>();   
        }

        public TextBoxInfo TextBoxInfo { get; set; }

        public BoundsPresentationInfo BoundsPresentationInfo { get; set; }

        public List<int> RowList
        {
            get { return m_RowList; }
            set { if (m_RowList != value) m_RowList = value; }
        }

        #region CaretState

        public bool CaretState { get; set; }

        #endregion

        #region Focus

        public bool Focus { get; set; }

        #endregion

    }
}
