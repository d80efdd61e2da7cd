using Inkjet.Diagnostics.ExceptionHandling;
using System;

namespace Inkjet.Windows.Workflow
{
    /// <summary>
    /// Represents a collection of new instances of workflows.
    /// </summary>
    public class WorkflowCollection
    {
        /// <summary>
        /// Gets a new instance of workflow according to the specified workflow type.
        /// </summary>
        /// <param name="workflowType">A specified workflow type.</param>
        /// <returns>The new instance of workflow.</returns>
        public IWorkflow GetWorkflow(Type workflowType)
        {
            // Both checks run before any reflection, so bad input fails with an argument
            // exception, not a reflection error.
            if (workflowType == null)
            {
                throw new ArgumentNullException("workflowType");
            }

            // Only types that directly implement IWorkflow pass. GetInterfaces also lists
            // inherited interfaces.
            if (!IsSubClassOfInterface(workflowType, typeof(IWorkflow)))
            {
                throw new ArgumentException("Is not a workflow type.", "workflowType");
            }

            try
            {
                // This needs a public parameterless constructor. An abstract type or one without
                // such a constructor throws, and that is handled below.
                return Activator.CreateInstance(workflowType) as IWorkflow;
            }
            catch (Exception exception)
            {
                // A failure is reported to the exception manager rather than thrown, and the
                // caller gets null.
                ExceptionManager.Default.HandleException(exception,
                    "Fail to create the workflow with the type [" + workflowType.FullName + "].");
            }

            // Reached only after a caught failure, so callers must check for null.
            return null;
        }

        /// <summary>
        /// Only exact interface matches count. For an interface type itself, its own name is not
        /// listed by GetInterfaces.
        /// </summary>
        private bool IsSubClassOfInterface(Type type, Type interfaceType)
        {
            var interfaces = type.GetInterfaces();
            foreach (var ot in interfaces)
            {
                if (ot == interfaceType)
                {
                    return true;
                }

            }
            return false;
        }
    }
}
