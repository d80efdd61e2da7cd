using System;

namespace Inkjet.Windows.Action
{
    /// <summary>
    /// Represents an Navigate action which used to locate to a specified workflow navigatable form
    /// by form id or form type.
    /// </summary>
    public class LocateAction : AbstractNavigateAction
    {
        /// <summary>
        /// Indicates the method used to locate the target form for navigation.
        /// </summary>
        private enum LocateMethod
        {
            /// <summary>
            /// Locate the target form by the form id.
            /// </summary>
            ByID,

            /// <summary>
            /// Locate the target form by the form type.
            /// </summary>
            ByType
        }

        /// <summary>
        /// Only one of index and type is meaningful, chosen by m_LocateMethod.
        /// </summary>
        private readonly int m_FormIndex;
        private readonly Type m_FormType;
        private readonly LocateMethod m_LocateMethod;

        /// <summary>
        /// Creates an LocateAction instance with a specified Workflow form ID.
        /// </summary>
        /// <param name="formIndex">The index of the Workflow form to be located.</param>
        /// <exception cref="System.ArgumentException">
        /// The value of formId is negative
        /// </exception>
        public LocateAction(int formIndex)
        {
            // The upper bound cannot be checked here, because the form count is known only when
            // the action runs.
            if (formIndex < 0)
            {
                throw new ArgumentException("Can not be negative.", "formIndex");
            }

            m_FormIndex = formIndex;
            m_LocateMethod = LocateMethod.ByID;
        }

        /// <summary>
        /// Creates an LocateAction instance with a specified Workflow form type.
        /// </summary>
        /// <param name="formType">The type of the Workflow form to be located.</param>
        /// <exception cref="System.ArgumentNullException">
        /// The value of formType is null
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// THe specified form type does not implement IWorkflowForm.
        /// </exception>
        public LocateAction(Type formType)
        {
            if (formType == null)
            {
                throw new ArgumentNullException("formType");
            }
            // This checks the type declares IWorkflowForm, but DoAction matches against each
            // entry's Form instead.
            if (!IsSubClassOfInterface(formType, typeof(IWorkflowForm)))
            {
                throw new ArgumentException("Is not a sub class of INavigatable.", "formType");
            }

            m_FormType = formType;
            m_LocateMethod = LocateMethod.ByType;
        }

        #region AbstractNavigateAction Members

        /// <summary>
        /// Executes the core locating action logic.
        /// </summary>
        /// <param name="workflow">The workflow used in this action.</param>
        /// <exception cref="System.ArgumentNullException">
        /// The value of workflow is null
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// The target form index can not be greater than the count of NavigatableForms in the workflow.
        /// There is no form which type is specified in the workflow.
        /// </exception>
        public override void DoAction(IWorkflow workflow)
        {
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }

            switch (m_LocateMethod)
            {
                case LocateMethod.ByID:
                    {
                        // Index equal to Count is rejected here. Goto would also reject it, but
                        // with a different message.
                        if (m_FormIndex >= workflow.NavigatableForms.Count)
                        {
                            throw new ArgumentException("The target form index can not be greater than the count of NavigatableForms in the workflow");
                        }

                        // After the check above this condition is always true.
                        if (m_FormIndex >= 0 && m_FormIndex <= workflow.NavigatableForms.Count)
                        {
                            workflow.Goto(m_FormIndex);
                        }
                    }
                    break;

                case LocateMethod.ByType:
                    {
                        bool success = false;

                        // The search is in list order, so the first matching form wins when
                        // several match.
                        for (int i = 0, count = workflow.NavigatableForms.Count; i < count; i++)
                        {
                            IWorkflowForm navigatable = workflow.NavigatableForms[i];

                            var control = navigatable.Form;

                            // IsInstanceOfType also matches subclasses of m_FormType.
                            if (m_FormType.IsInstanceOfType(control))
                            {
                                // Goto may leave the index unchanged when a form vetoes the
                                // switch, yet success is still set.
                                workflow.Goto(i);
                                success = true;
                                break;
                            }
                        }
                        // Failure is raised only when no form matches, never when a matched form
                        // refuses to switch.
                        if (!success)
                        {
                            throw new ArgumentException(
                                string.Format("There is no form which type is {0} in this workflow.", m_FormType));
                        }

                    }
                    break;
            }
        }

        private bool IsSubClassOfInterface(Type type, Type interfaceType)
        {
            var interfaces = type.GetInterfaces();
            foreach (var ot in interfaces)
            {
                if (ot == interfaceType)
                { return true; }

            }
            return false;
        }

        #endregion AbstractNavigateAction Members
    }
}
