/*
 * Represents a script file as a leaf Element, internal to the assembly: its pass resolves Path
 * through the install core, writes the result back into Path, then runs its Action with itself as
 * the element. Add and Remove do nothing.
 */
using System;

using Evdelix.Runtime;
using Evdelix.Runtime.UI;
using Evdelix.Snowplow.Data;
using Evdelix.Utilities;

namespace Evdelix.Snowplow.Data
{
    class Script : Element
    {
        private string _ID;
        private string _path;
        private Action _action;

        public Script()
        {

        }

        public Script(string path, string ID, 
            string priority, bool userAssistant,
            Action action)
            : base(priority, userAssistant)
        {
            _path = path;
            _ID = ID;
            _action = action;
        }

        public string Path
        {
            set { _path = value; }
            get { return _path; }
        }

        public string ID
        {
            set { _ID = value; }
            get { return _ID; }
        }

        public Action Action
        {
            set { _action = value; }
            get { return _action; }
        }

        public override SNErrcode Snowplow()
        {
            // Resolve runs before the action so the commands see the resolved path; Action must be
            // non-null here.
            this.Path = Evdelix.Runtime.InstallCore.Resolve(_path);
            return _action.Execute(this); 
        }


        public override void Add(Element ele)
        {

        }

        public override bool Remove(Element ele)
        {
            return false;
        }

    }
}
