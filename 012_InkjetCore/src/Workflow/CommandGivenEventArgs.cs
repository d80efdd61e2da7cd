using System;

using Inkjet.Core.Workflow;
using Inkjet.Core.Regions;

namespace Inkjet.Core.Workflow
{
    public class CommandGivenEventArgs: System.EventArgs
    { 
        public CommandGivenEventArgs(NavigateCommand command)
        {
            this.Command = command;
        }

        /// <summary>
        /// Leaves Command null and IsExecuted false until a handler sets them.
        /// </summary>
        public CommandGivenEventArgs()
        {
        }
        /// <summary>
        /// Given command, it can be changed in event handler
        /// </summary>
        public NavigateCommand Command
        {
        	get;set;
        }

        /// <summary>
        /// Whether the command is executed
        /// </summary>
        public bool IsExecuted
        {
            get;
            set;
        }
    }
}
