/*
 * Models an installable component as a composite Element that holds child elements and one
 * optional Action. Its Snowplow pass runs the children in numeric priority order and slots the
 * action in at one point of that order. Action is the unit that does the work: it checks an
 * optional condition expression against the shared install properties, reports progress through
 * the shared SnowplowContext, raises that context's action counter and then runs its commands in
 * turn. Both pass an Abort result straight up to their caller, which stops the rest of the pass.
 */
using System;
using System.Collections.Generic;


using Evdelix;
using Evdelix.Runtime;
using Evdelix.Snowplow.Data;
using Evdelix.Utilities;



namespace Evdelix.Snowplow.Data
{
    public class Component:Element
    {
        string _name;
        string _ID;
        string _thirdParty;
        string _language;
        string _condition;
        string _version;
        string _status;
        string _subSystemOwner;
        int _totalActions;

        List<Element> _elements;
        Action _action;

        /// <summary>
        /// Starts with an empty child list and no action; while Action stays null, Snowplow runs
        /// only the children.
        /// </summary>
        public Component()
        {
            this._elements = new List<Evdelix.Snowplow.Data.Element>();
        }

        /// <summary>
        /// Stores the caller's elements list itself rather than a copy, so Add and the in-place
        /// sort in Snowplow change that same list; priority goes to the Element base property.
        /// </summary>
        public Component(string name, string ID,
            string thirdParty, 
            string priority, string errorHandMethod,
            string language, string condition, string version, string status, string subSystemOwner,
            List<Element> elements,
            Action action)
        {
            _name = name;
            _ID = ID;
            _thirdParty = thirdParty;
            _language = language;
            _condition = condition;
            _version = version;
            _status = status;
            _subSystemOwner = subSystemOwner;
            this.Priority = priority;

            _elements = elements;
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

        public string ThirdParty
        {
            get { return _thirdParty; }
            set { _thirdParty = value; }
        }

        public string Language
        {
            get { return _language; }
            set { _language = value; }
        }
        
        
	    public string Condition
	    {
		    get { return _condition;}
		    set { _condition = value;}
	    }

        public string Version
        {
            set { _version = value; }
            get { return _version; }
        }

        public string Status
        {
            set { _status = value; }
            get { return _status; }
        }

        public string SubSystemOwner
        {
            set { _subSystemOwner = value; }
            get { return _subSystemOwner; }
        }

        public List<Element> Elements
        {
	        get { return _elements;}
	        set { _elements = value;}
        }
        
	    public Action Action
        {
	        get { return _action;}
	        set { _action = value;}
        }

        public int TotalActions
        {
	        get { return _totalActions;}
	        set { _totalActions = value;}
        }
        

        /// <summary>
        /// Runs elements in ascending numeric priority, and runs the component's own action once,
        /// before the first element whose priority sorts below it, or after all elements if none does.
        /// </summary>
        public override SNErrcode Snowplow()
        {
            SNErrcode ret = SNErrcode.None;
            bool brunned = false;
            int actionPriority;

            Logger.WriteInfo(this, string.Format("***********************Component {0}  Start*********************", this._name));

            //Sort the elements in the componment
            Comparison<Element> com = delegate(Element c1, Element c2)
            {
                // Priorities compare as numbers, so "10" sorts after "9" unlike a string sort;
                // every element priority must parse as an Int32, or the sort throws before any
                // element runs.
                return Int32.Parse(c1.Priority).CompareTo(Int32.Parse(c2.Priority));
            };

            // List.Sort is not stable, so elements with equal priority may run in either order
            // relative to each other.
            _elements.Sort(com);

            foreach (Element ele in _elements)
            {

                // Because elements are ascending, this test can only pass at the first element:
                // action priority 5 with elements 1, 3, 7 runs the action before element 1 since 5
                // > 1, while priority 0 passes nowhere and the action falls to the end, as does a
                // priority that fails TryParse.
                if (!brunned && this._action!= null && Int32.TryParse(this._action.Priority, out actionPriority) &&
                    (actionPriority.CompareTo(Int32.Parse(ele.Priority)) > 0))
                {
                    // Marks the action as run so it runs at most once per pass and the call after
                    // the loop is skipped.
                    brunned = true;
                    ret = this._action.Execute(this);
                    if (ret == SNErrcode.Abort)
                    {
                        return ret;
                    }
                }

            	// ret is overwritten by each element, so apart from Abort only the last result
            	// reaches the caller.
            	ret =  ele.Snowplow();
                if (ret == SNErrcode.Abort)
                {
                    return ret;
                }
            }

            // Covers an empty element list, an action priority not above the lowest element and an
            // unparseable action priority.
            if (!brunned && this._action != null)
            {
                ret = this._action.Execute(this);
            }

            return ret;
        }

        public override void Add(Element ele)
        {
            _elements.Add(ele);
        }

        /// <summary>
        /// Unlike Add, copies this component's UserAssistance flag onto each incoming element when
        /// it is set; an element that already has the flag keeps it when the component's flag is
        /// off.
        /// </summary>
        public void AddList(List<Element> eleList)
        {
            foreach (Element ele in eleList)
            {
                if(UserAssistance)
                {
                    ele.UserAssistance = true;
                }

                _elements.Add(ele);
            }
        }

        public override bool Remove(Element ele)
        {
            return _elements.Remove(ele);
        }

        public override string ToString()
        {
            return "Snowplow_Component";
        }
    }


    public class Action
    {
        public Action()
        {
            this._commands = new List<Command>();
        }

        public Action(string Name, string condition, string priority, List<Command> Commands)
        {
            _name = Name;
            _priority = priority;
            _condition = condition;
            // Keeps the caller's command list itself, so later Add and Remove calls change that
            // list.
            _commands = Commands;
        }

        /// <summary>
        /// Note the argument order differs from the four-argument constructor: here priority comes
        /// before condition, there condition comes before priority.
        /// </summary>
        public Action(string Name, string priority, string condition)
        {
            _name = Name;
            _priority = priority;
            _condition = condition;
            _commands = new List<Command>();
        }

        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }

        public string Condition
        {
            set { _condition = value; }
            get { return _condition; }
        }


        public string Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        public List<Command> Commands
        {
            get { return _commands; }
            set { _commands = value; }
        }

        public void Add(Command cmd)
        {
            _commands.Add(cmd);
        }

        public bool Remove(Command cmd)
        {
            return _commands.Remove(cmd);
        }

        public SNErrcode Execute(Element ele)
        {
            // Evaluate the condition expression
            SNErrcode ret = SNErrcode.None;
            if (!String.IsNullOrEmpty(_condition))
            {
                Evdelix.Evaluator.Expression conditionExpression = new Evdelix.Evaluator.Expression();
                // Pass in the function context.
                conditionExpression.Properties = (IDictionary<string, object>)InstallData.Default.Properties;

                if (!conditionExpression.Evaluate(_condition))
                {
                    Logger.WriteInfo(this, string.Format("{0} escaped", ele.ToString()));
                    // A false condition skips the action entirely, with no progress event, no
                    // counter increment and no commands, and it counts as None.
                    return SNErrcode.None;
                }
            }

            // The event carries the counter value from before this action; the counter is raised
            // by one only afterwards.
            SnowplowProgressEventArgs arg = new SnowplowProgressEventArgs(SnowplowProgressType.Action,
                SnowplowContext.Default.TotalActions, SnowplowContext.Default.CurrentAction);
            SnowplowContext.Default.Root.OnSnowplowProgress(this, arg);

            SnowplowContext.Default.CurrentAction = SnowplowContext.Default.CurrentAction + 1;
        
            foreach (Command cmd in this.Commands)
            {
                // Commands run in list order and ret keeps only the latest result; an empty list
                // leaves it None.
                ret = cmd.Execute(ele);

                if (ret == SNErrcode.Abort)
                {
                    return ret;
                }
            }

            return ret;

        }


        private  string _priority =null;
        private  string _name = null;
        private  string _condition = null;
        private  List<Command> _commands = null;
    }
    
}
