/*
 * Carries the current and requested tab indices for a tab-change event, plus a Cancel flag that
 * handlers can set and the raiser can read back.
 */
namespace CommonControls
{
    //Define a class to hold custom event info
    public class TabChangingEventArgs : System.EventArgs
    {
        public TabChangingEventArgs(int currentIndex, int newIndex)
        {
            cIndex = currentIndex;
            nIndex = newIndex;
        }

        public int CurrentIndex
        {
            get { return cIndex; }
        }

        public int NewIndex
        {
            get { return nIndex; }
        }

        public bool Cancel
        {
            set { cancelEvent = value; }
            get { return cancelEvent; }
        }

        /// <summary>
        /// Cancel starts false until a handler sets it.
        /// </summary>
        private bool cancelEvent = false;
        private int cIndex, nIndex;
    }
}
