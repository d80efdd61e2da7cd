using System.Collections.Generic;

namespace Inkjet.Windows
{
    /// <summary>
    /// Represents the pammeter used in workflow runtime.
    /// </summary>
    public class WorkflowRuntimeParameter
    {
        /// <summary>
        /// Null when built with the parameterless constructor; it stays null until a caller sets
        /// InitialAction.
        /// </summary>
        private INavigateAction m_InitialAction;
        private List<IWorkflowParameter> m_Parameters;

        /// <summary>
        /// Create a new instance of workflow runtime parameter object.
        /// </summary>
        public WorkflowRuntimeParameter() : this(new List<IWorkflowParameter>(),null)
        {
        }

        /// <summary>
        /// Create a new instance of workflow runtime parameter object with 
        /// specified parameters and initial action.
        /// </summary>
        /// <param name="parameters">The parameters to be used in workflow runtime.</param>
        /// <param name="initialAction">The initial action in workflow runtime.</param>
        public WorkflowRuntimeParameter(List<IWorkflowParameter> parameters,INavigateAction initialAction)
        {
            // The list is stored as given, not copied, so later changes the caller makes to it are
            // seen here.
            m_Parameters = parameters;
            m_InitialAction = initialAction;
        }

        /// <summary>
        /// Gets a list of workflow parameters to be used in workflow runtime.
        /// </summary>
        public List<IWorkflowParameter> Parameters
        {
            // This returns the stored list itself, so callers can add or remove parameters in
            // place.
            get { return m_Parameters; }
        }

        /// <summary>
        /// Gets or sets an initial action to be runned in workflow.
        /// </summary>
        public INavigateAction InitialAction
        {
            get { return m_InitialAction; }
            set { m_InitialAction = value; }
        }
    }
}
