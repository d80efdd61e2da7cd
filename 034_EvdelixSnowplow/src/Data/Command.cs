using System;
using System.Collections.Generic;
using Evdelix.Runtime;
using Evdelix.Snowplow.Policies;
using Evdelix.Utilities;

namespace Evdelix.Snowplow.Data
{
    /// <summary>
    /// A command of an action. The policy that carries it out is the class of
    /// Evdelix.Snowplow.Policies named after the command and the element it acts on, for example
    /// command "GetValue" on a Registry element runs GetValueRegistry.
    /// </summary>
    public class Command
    {
        private readonly List<IPolicy> _policies = new List<IPolicy>();

        public Command(string name, bool ignore, bool retry, int priority, string condition, string arguments, string result)
        {
            Name = name;
            Ignore = ignore;
            Retry = retry;
            Priority = priority;
            Condition = condition;
            Arguments = arguments;
            Result = result;
            CmdRet = CommandResult.NonExecuted;
        }

        public string Name { get; set; }

        /// <summary>
        /// An error of this command is skipped without asking.
        /// </summary>
        public bool Ignore { get; set; }

        public bool Retry { get; set; }

        public int Priority { get; set; }

        public string Condition { get; set; }

        public string Arguments { get; set; }

        /// <summary>
        /// Name of the install property that receives the command's result.
        /// </summary>
        public string Result { get; set; }

        public bool ClearForceReboot { get; set; }

        public CommandResult CmdRet { get; set; }

        public void AssemblePolicies(Element ele)
        {
            string policyName = typeof(IPolicy).Namespace + "." + Name + ele.GetType().Name;
            Type policyType = typeof(IPolicy).Assembly.GetType(policyName);
            if (policyType == null || !typeof(IPolicy).IsAssignableFrom(policyType))
            {
                Logger.WriteWarning(this, string.Format("No policy {0} for command {1}.", policyName, Name));
                return;
            }
            _policies.Add((IPolicy)Activator.CreateInstance(policyType, true));
        }

        public SNErrcode Execute(Element ele)
        {
            SNErrcode ret = SNErrcode.None;
            if (!String.IsNullOrEmpty(Condition))
            {
                Evdelix.Evaluator.Expression conditionExpression = new Evdelix.Evaluator.Expression();
                conditionExpression.Properties = InstallData.Default.Properties;
                if (!conditionExpression.Evaluate(Condition))
                {
                    Logger.WriteInfo(this, string.Format("Command {0} escaped", Name));
                    return SNErrcode.None;
                }
            }

            foreach (IPolicy policy in _policies)
            {
                ret = policy.Execute(ele, this);
                if (ret == SNErrcode.Abort)
                {
                    return ret;
                }
            }
            return ret;
        }

        public override string ToString()
        {
            return "Snowplow_Command_" + Name;
        }
    }
}
