/*
 * Sorts tab pages by their distance in the list from the selected index. A sort puts the selected
 * page first, then its nearest neighbours. Pages the same distance away on either side compare
 * equal.
 */
using System;
using System.Collections.Generic;

namespace CommonControls.JuiceTabControl {
  internal class TabPageLevelComparer : IComparer<TabPages> {

    #region Fields

    private readonly IList<TabPages> m_TabPageList;
    private readonly int m_SelectedIndex;

    #endregion

    #region Constructors

    /// <summary>
    /// The index is checked against the list's count only here. The list is kept by reference.
    /// </summary>
    public TabPageLevelComparer(IList<TabPages> tabPageList, int selectedIndex) {
      if (tabPageList == null) {
        throw new ArgumentNullException("tabPageList");
      }
      if (selectedIndex < 0 || selectedIndex >= tabPageList.Count) {
        throw new ArgumentException("selectedIndex can not be out of the bound of tabPageList.", "selectedIndex");
      }
      this.m_SelectedIndex = selectedIndex;
      this.m_TabPageList = tabPageList;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Example with selected index 3: pages at 1 and 4 give offsets 2 and 1, so the result is 1. A
    /// page missing from the list has IndexOf -1, which counts as distance selectedIndex + 1.
    /// </summary>
    public int Compare(TabPages tabPages1, TabPages tabPages2) {
      int index1 = this.m_TabPageList.IndexOf(tabPages1);
      int index2 = this.m_TabPageList.IndexOf(tabPages2);
      int offset1 = Math.Abs(index1 - this.m_SelectedIndex);
      int offset2 = Math.Abs(index2 - this.m_SelectedIndex);
      return offset1 - offset2;
    }

    #endregion

  }
}
