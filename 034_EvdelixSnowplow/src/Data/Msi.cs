/*
 * Represents an MSI package as a leaf Element whose pass first resolves its Entry through the
 * install core and then hands itself to its Action, so the action's commands see the resolved
 * entry. Add and Remove do nothing.
 */
using System;

using Evdelix.Runtime;
using Evdelix.Runtime.UI;
using Evdelix.Snowplow.Data;
using Evdelix.Utilities;

namespace Evdelix.Snowplow.Data
{
    public class Msi : Element
    {
        public Msi()
        {
        }

        /// <summary>
        /// Priority and the user-assistance flag go to the Element base; Action must be set before
        /// Snowplow runs, since it is called without a null check.
        /// </summary>
        public Msi(string name, string ID, string version, string entry, 
            string priority, bool userAssistant, Action action)
            : base(priority, userAssistant)
        {
            _name = name;
            _ID = ID;
            _version = version;
            _entry = entry;
            _action = action;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public string Version
        {
            set { _version = value; }
            get { return _version; }
        }

        public string Entry
        {
            set { _entry = value; }
            get { return _entry; }
        }
        
	    public Action Action
        {
	        get { return _action;}
	        set { _action = value;}
        }

        public override SNErrcode Snowplow()
        {
            // The resolved value replaces _entry itself, so a second pass resolves an already
            // resolved entry.
            Entry = Evdelix.Runtime.InstallCore.Resolve(_entry);
            return _action.Execute(this); ;
        }

        public override void Add(Element ele)
        {

        }

        public override bool Remove(Element ele)
        {
            return false;
        }

        private string _name;
        private string _ID;
        private string _version;
        private string _entry;
        private Action _action;
    }
}
