/*
 * A navigation command that runs a wrapped command only when an optional condition on the workflow
 * holds. Any exception from the condition or the command is logged and turned into a false result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Inkjet.Utilities;
using Inkjet.Diagnostics.Logging;	

namespace Inkjet.Core.Workflow
{
	public class ConditionalCommand : NavigateCommand
	{
		public ConditionalCommand(Predicate<IWorkflow> condition, NavigateCommand command)
		{
			Condition = condition;
			Command = command;
		}

		/// <summary>
		/// 执行条件
        /// </summary>
        public Predicate<IWorkflow> Condition
        {
            get;
            set;
        }

        /// <summary>
        /// 执行的命令
        /// </summary>
        public NavigateCommand Command
        {
            get;
            set;
        }

        public override bool Execute(IWorkflow workflow)
        {
            // A null workflow returns false before the condition is checked.
            if (workflow == null)
            {
                return false;
            }
            try
            {                
                // A null Condition counts as always true, so the wrapped command runs
                // unconditionally.
                if (Condition != null)
                {
                    if (!Condition(workflow))
                    {
                        return false;
                    }
                }
                // A null Command throws NullReferenceException here, which the catch logs and
                // turns into false.
                return Command.Execute(workflow);
            }
            catch(Exception ex)
            {
                LoggerManager.Write(ex, "Failed to finish the workflow.", 
                    Category.Exception, this);
                return false;
            }
        }
	}
}
