using System;

namespace Evdelix.Snowplow.Data
{
    /// <summary>
    /// An item of the cleanup manifest (product, component, service, registry value, folder, ...).
    /// Priority orders the items of a component; UserAssistance lets the user answer an error.
    /// </summary>
    public abstract class Element
    {
        private string _priority;
        private bool _userAssistance;

        public event SnowplowProgressEventHandler SnowplowProgress;

        protected Element()
        {
        }

        protected Element(string priority, bool userAssistance)
        {
            _priority = priority;
            _userAssistance = userAssistance;
        }

        public string Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        public bool UserAssistance
        {
            get { return _userAssistance; }
            set { _userAssistance = value; }
        }

        /// <summary>
        /// Runs this item's actions.
        /// </summary>
        public abstract SNErrcode Snowplow();

        public abstract void Add(Element ele);

        public abstract bool Remove(Element ele);

        public void OnSnowplowProgress(object sender, SnowplowProgressEventArgs e)
        {
            SnowplowProgressEventHandler handler = this.SnowplowProgress;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
