using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Inkjet.Core.Packages;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Windows.Workflow
{
    /// <summary>
    /// Represents the base class for implementing your own workflow functionality.
    /// </summary>
    /// <remarks>
    /// Derive from this class to get a new workflow which will help your application
    /// flows to switch between forms.
    /// You should register all the forms into the workflow object by calling the AddForm method.
    /// </remarks>
    public abstract class WorkflowBase : IWorkflow, IDisposable
    {
        private bool m_Locked;

        /// <summary>
        /// The value -1 means no form is shown. CurrentForm and PreviousForm return null for it.
        /// </summary>
        private int m_CurrentFormIndex = -1;
        private int m_PreviousFormIndex = -1;
        private bool m_IsRunning;
        private readonly object m_ObjectLock = new object();
        /// <summary>
        /// Parameters live in the context, keyed by parameter type and slot 0.
        /// </summary>
        private readonly IWorkflowContext m_Context = new WorkflowContext();

        /// <summary>
        /// Constructor of WorkflowBase
        /// </summary>
        protected WorkflowBase()
        {
            // This resets the flags and clears the context. No form exists yet, so no switch hooks
            // run.
            Reset();
            InitializeParameters();
        }

        #region methods

        /// <summary>
        /// Adds workflow forms to the WorkflowBase object.
        /// </summary>
        /// <param name="form">The workflow form instance.</param>
        protected void AddForm(IWorkflowForm form)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }

            // The form is linked back to this workflow before it becomes reachable by index.
            form.Workflow = this;
            // List order is navigation order. Next moves to index plus one, and Restart picks the
            // first non-sub-form.
            m_NavigatableForms.Add(form);
        }

        /// <summary>
        /// Loads the nessesary packages in this workflow.
        /// </summary>
        /// <param name="packageName">The name of the package to be loaded.</param>
        protected void LoadPackageByName(string packageName)
        {
            // A missing package manager is skipped silently, so the package is then not resolved.
            var packageManager = Core.ServiceLocator.Current.GetService<IPackageManager>();
            if (packageManager != null)
            {
                packageManager.ResolvePackage(packageName);
            }
        }

        /// <summary>
        /// Reset the workflow attributes.
        /// </summary>
        private void Reset()
        {
            // Flags, indexes and the back stack are reset. The context stays as it is.
            m_IsRunning = false;
            m_FormStack.Clear();

            m_CurrentFormIndex = -1;
            m_PreviousFormIndex = -1;
        }

        /// <summary>
        /// Initializes the parameters.
        /// </summary>
        private void InitializeParameters()
        {
            Context.Clear();
        }

        /// <summary>
        /// Raises the form changed event.
        /// </summary>
        private void FireFormChangedEvent()
        {
            // The event is read twice without a local copy, so an unsubscribe between the check
            // and the call could null it.
            if (FormChanged != null)
            {
                var args = new FormChangedEventArgs(this, CurrentForm);
                FormChanged(this, args);
            }
        }

        #endregion methods

        #region IWorkflow Members

        /// <summary>
		/// Gets or sets the lock state of the workflow.
		/// </summary>
        public bool Locked
        {
            get
            {
                // Locked alone uses m_ObjectLock. The other members lock on this, so the two do
                // not exclude each other.
                lock (m_ObjectLock)
                {
                    return m_Locked;
                }
            }
            set
            {
                lock (m_ObjectLock)
                {
                    m_Locked = value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the workflow is running.
        /// </summary>
        public virtual bool IsRunning
        {
            get
            {
                return m_IsRunning;
            }
        }

        /// <summary>
        /// Gets or sets the index of the current form in the forms collection.
        /// </summary>
        /// <exception cref="System.ArgumentException">
        /// The value of CurrentFormIndex is negative
        /// The value of CurrentFormIndex is greater than the count of the workflow navigatable forms.
        /// </exception>
        public virtual int CurrentFormIndex
        {
            get
            {
                return m_CurrentFormIndex;
            }
            protected set
            {
                // Once a form is shown, -1 cannot be set back through here. Restart writes the
                // field directly instead.
                if (value < 0)
                {
                    throw new ArgumentException("The value of CurrentFormIndex should not be negative.", "value");
                }
                if (value >= m_NavigatableForms.Count)
                {
                    throw new ArgumentException("The value of CurrentFormIndex should be below the count of forms in the workflow.", "value");
                }

                bool fire = false;

                // Reselecting the current form reloads it and raises FormChanged without the
                // switching-out or switching-in checks.
                if (m_CurrentFormIndex == value)
                {
                    CurrentForm.LoadParameters();
                    FireFormChangedEvent();
                    CurrentForm.OnFormSwitchedIn();
                    return;
                }

                // backup previous indexes
                int previousCurrentFormIndex = m_CurrentFormIndex;
                int previousPreviousFormIndex = m_PreviousFormIndex;
                try
                {
                    if (CurrentForm != null)
                    {
                        // ask current form if it is allowed to switch out
                        bool result = CurrentForm.OnFormSwitchingOut();
                        if (!result)
                        {
                            return;
                        }

                        if (CurrentForm is IWorkflowActionForm)
                        {
                            var form = (IWorkflowActionForm)CurrentForm;
                            // A running background action is asked to cancel before leaving. The
                            // switch does not wait for it to stop.
                            if (form.Action != null && form.Action.IsRunning)
                            {
                                form.Action.CancelActionAsync();
                            }
                        }

                        // store parameters from current form
                        CurrentForm.SaveParameters();
                    }

                    // get form to switch to
                    IWorkflowForm switchToForm = (value != -1 ? m_NavigatableForms[value] : null);
                    if (switchToForm != null)
                    {
                        // ask next form if it is allowed to enter
                        bool result = switchToForm.OnFormSwitchingIn();
                        // If the target refuses, the old form has already saved its parameters and
                        // had its action cancelled, but it stays current.
                        if (!result)
                        {
                            return;
                        }

                        // set indexes
                        m_PreviousFormIndex = m_CurrentFormIndex;
                        m_CurrentFormIndex = value;

                        // load parameters in next form
                        CurrentForm.LoadParameters();

                        // check current index again! stop if form has changed current index
                        // after providing parameters!
                        if (m_CurrentFormIndex != value)
                        {
                            return;
                        }
                    }

                    // This marks that the event may be only partly delivered, so the catch raises
                    // it again after rolling back.
                    fire = true;
                    // ensure to fire event always now. beause onFormSwitchedOut event might recall Goto and navigate to another form!
                    // would lead to two sets of old and new index!
                    FireFormChangedEvent();
                    fire = false;

                    // Failures in the switched-out and switched-in hooks are logged and swallowed,
                    // so the switch still counts as done.
                    try
                    {
                        // This check skips the hook when the previous and current form are the
                        // same instance.
                        if (PreviousForm != null && PreviousForm != CurrentForm)
                        {
                            PreviousForm.OnFormSwitchedOut();
                        }
                    }
                    catch (Exception exception)
                    {
                        LoggerManager.Write(exception, Diagnostics.Logging.LogType.Critical, this);
                    }

                    try
                    {
                        if (CurrentForm != null)
                        {
                            CurrentForm.OnFormSwitchedIn();
                        }
                    }
                    catch (Exception exception)
                    {
                        LoggerManager.Write(exception, Diagnostics.Logging.LogType.Critical, this);
                    }
                }
                catch (Exception exception)
                {
                    // An unexpected failure restores the saved indexes. The form stack is handled
                    // by the callers, who compare the index afterwards.
                    LoggerManager.Write(exception, Diagnostics.Logging.LogType.Critical, this);

                    // reset indexes
                    m_CurrentFormIndex = previousCurrentFormIndex;
                    m_PreviousFormIndex = previousPreviousFormIndex;

                    // just show previous
                    try
                    {
                        if (CurrentForm != null)
                        {
                            CurrentForm.LoadParameters();
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex, Diagnostics.Logging.LogType.Critical, this);
                    }

                    // fire event if needed
                    if (fire)
                    {
                        // FormChanged is raised again for the restored form only when the first
                        // raise threw.
                        FireFormChangedEvent();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the current workflow form.
        /// </summary>
        public virtual IWorkflowForm CurrentForm
        {
            get
            {
                // when no form is shown, so empty parameters are given
                // used for initial Next or Start...
                if (m_CurrentFormIndex == -1)
                {
                    return null;
                }
                // An index outside the list throws ArgumentOutOfRangeException, for example after
                // forms are removed from NavigatableForms.
                return m_NavigatableForms[m_CurrentFormIndex];
            }
        }

        /// <summary>
        /// Gets the previous form index.
        /// </summary>
        public virtual int PreviousFormIndex
        {
            get { return m_PreviousFormIndex; }
        }

        /// <summary>
        /// Gets the instance of previous workflow form.
        /// </summary>
        public virtual IWorkflowForm PreviousForm
        {
            get
            {
                if (m_PreviousFormIndex == -1)
                {
                    return null;
                }
                return m_NavigatableForms[m_PreviousFormIndex];
            }
        }

        /// <summary>
        /// Gets the context.
        /// </summary>
        public virtual IWorkflowContext Context
        {
            get { return m_Context; }
        }

        private readonly List<IWorkflowForm> m_NavigatableForms = new List<IWorkflowForm>();

        /// <summary>
        /// Gets the collection of workflow navigatable forms.
        /// </summary>
        public virtual List<IWorkflowForm> NavigatableForms
        {
            // The live list is returned. Adding forms this way skips AddForm, so their Workflow is
            // not set.
            get { return m_NavigatableForms; }
        }

        /// <summary>
        /// Executes an INavigatAction instance.
        /// </summary>
        /// <param name="action">The target action instance.</param>
        /// <returns>The current form in the workflow.</returns>
        public virtual IWorkflowForm Navigate(INavigateAction action)
        {
            // Locking on this is shared with Start, Restart, Cancel and Finish. Those calls made
            // from an action run on the same thread, so the lock is re-entered, not deadlocked.
            lock (this)
            {
                if (action == null)
                {
                    throw new ArgumentNullException("action");
                }
                // Navigation is refused before Start or after Finish, Cancel or Terminate.
                if (!IsRunning)
                {
                    throw new InvalidOperationException("The workflow is not running.");
                }

                action.DoAction(this);

                // Returns whatever form is current after the action, which may be unchanged if a
                // form vetoed the switch.
                return CurrentForm;
            }
        }

        /// <summary>
        /// Puts the workflow parameter into Parameter collection of the workflow.
        /// </summary>
        /// <param name="parameter">The instance of workflow parameter.</param>
        /// <exception cref="System.ArgumentNullException">
        /// The value of parameter is null.
        /// </exception>
        public virtual void AcceptParameter(IWorkflowParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            // Only one parameter per concrete type is kept, in slot 0. A second one of the same
            // type is merged into the first.
            IWorkflowParameter existingParameter = Context.GetParameter(parameter.GetType(), 0);
            if (existingParameter != null)
            {
                // already existing parameter, so merge both
                existingParameter = existingParameter.Merge(parameter);
            }
            else
            {
                existingParameter = parameter;
            }

            // The key is the incoming parameter's type, not the type of the merged result.
            Context.SetParameter(parameter.GetType(), 0, existingParameter);

            if (CurrentForm != null && CurrentForm.Form != null)
            {
                // Accepting may run on a worker thread. LoadParameters touches controls, so it is
                // marshalled to the UI thread and Invoke blocks until it finishes.
                if (CurrentForm.Form.InvokeRequired)
                {
                    CurrentForm.Form.Invoke(new MethodInvoker(CurrentForm.LoadParameters));
                }
                else
                {
                    CurrentForm.LoadParameters();
                }
            }
        }

        /// <summary>
        /// Puts a collection of workflow parameters into Parameter collection of the workflow.
        /// </summary>
        /// <param name="parameters">The collection of workflow parameters.</param>
        /// <exception cref="System.ArgumentNullException">
        /// The value of parameters is null.
        /// </exception>
        public virtual void AcceptParameters(List<IWorkflowParameter> parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            // A null entry throws NullReferenceException at GetType, after earlier entries have
            // already been stored.
            foreach (IWorkflowParameter parameter in parameters)
            {
                IWorkflowParameter existingParameter = Context.GetParameter(parameter.GetType(), 0);
                if (existingParameter != null)
                {
                    // already existing parameter, so merge both
                    existingParameter = existingParameter.Merge(parameter);
                }
                else
                {
                    existingParameter = parameter;
                }
                Context.SetParameter(parameter.GetType(), 0, existingParameter);
            }

            // The form reloads once after the whole batch, not once for each parameter.
            if (CurrentForm != null && CurrentForm.Form != null)
            {
                if (CurrentForm.Form.InvokeRequired)
                {
                    CurrentForm.Form.Invoke(new MethodInvoker(CurrentForm.LoadParameters));
                }
                else
                {
                    CurrentForm.LoadParameters();
                }
            }
        }

        /// <summary>
        /// Starts the workflow.
        /// </summary>
        /// <returns>
        /// true if workflow was started successfully, false otherwise.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        /// The workflow has already been running.
        /// </exception>
        public virtual bool Start()
        {
            lock (this)
            {
                // A second Start without Finish, Cancel or Terminate throws rather than being
                // ignored.
                if (m_IsRunning)
                {
                    throw new InvalidOperationException("The workflow has already been running.");
                }

                // This only marks the workflow running. No form is shown until a navigation call
                // such as Next or Restart.
                m_IsRunning = true;

                return true;
            }
        }

        /// <summary>
        /// Restarts the workflow.
        /// </summary>
        /// <returns>true if workflow was restarted successfully, false otherwise.</returns>
        /// <exception cref="System.InvalidOperationException">
        /// The workflow is not running.
        /// </exception>
        public virtual bool Restart()
        {
            lock (this)
            {
                if (!m_IsRunning)
                {
                    throw new InvalidOperationException("The workflow is not running.");
                }

                // initialize context
                InitializeParameters();
                // clear indexes
                m_CurrentFormIndex = -1;
                m_PreviousFormIndex = -1;

                // History is cleared so Back after a restart begins from the first form.
                m_FormStack.Clear();

                bool success = false;
                // find first non-subform and switch to it
                for (int i = 0; i < NavigatableForms.Count; i++)
                {
                    if (!NavigatableForms[i].IsSubForm)
                    {
                        Goto(i);
                        success = true;
                        break;
                    }
                }
                return success;
            }
        }

        /// <summary>
        /// Cancels the workflow.
        /// </summary>
        /// <returns>true if workflow was cancelled successfully, false otherwise.</returns>
        /// <exception cref="System.InvalidOperationException">
        /// The workflow is not running.
        /// </exception>
        public virtual bool Cancel()
        {
            lock (this)
            {
                if (!IsRunning)
                {
                    throw new InvalidOperationException("The workflow is not running.");
                }

                // Reset clears the running flag before handlers run, so a handler that calls Start
                // succeeds.
                Reset();
                if (WorkflowFinished != null)
                {
                    var args = new WorkflowFinishedEventArgs(this);
                    // A workflow has ended
                    WorkflowFinished(this, args);
                }
                return true;
            }
        }

        private readonly Stack<int> m_FormStack = new Stack<int>();

        /// <summary>
        /// Goes to the previous form in forms collection.
        /// </summary>
        /// <returns>
        /// The instance of IWorkflowForm corresponding to the previous form.
        /// </returns>
        public virtual IWorkflowForm Back()
        {
            // With one entry there is no history to pop, so this searches the list backwards
            // instead. An empty stack takes the else branch, where Pop throws.
            if (m_FormStack.Count == 1)
            {
                // need to cancel wizard, because first form cannot navigate back
                int index = CurrentFormIndex - 1;
                for (; index >= 0; index--)
                {
                    // search for previous non-optional form or real form...
                    // skip forms that are part of a sub form when we are not in a subform!
                    if ((CurrentForm.IsSubForm || !NavigatableForms[index].IsSubForm))
                    {
                        CurrentFormIndex = index;
                        break;
                    }
                }

                // Nothing valid lies behind, so backing out of the first form cancels the
                // workflow.
                if (index < 0)
                {
                    bool wasCancelled = Cancel();
                    if (wasCancelled)
                    {
                        m_FormStack.Clear();
                    }
                }
                else
                {
                    // check if current form has been set
                    if (CurrentFormIndex == index)
                    {
                        m_FormStack.Clear();
                        m_FormStack.Push(index);
                    }
                }
            }
            else
            {
                Stack<int> optionalFormStack = new Stack<int>();
                // This drops the entry for the current form. The entry below is the target.
                m_FormStack.Pop();

                int formIndex = -1;
                // fix issue with optional forms... they may now be top of the stack
                while (m_FormStack.Count != 0)
                {
                    int peekIndex = m_FormStack.Peek();
                    // switch to optional form only if we are not currently in an optional form...
                    if (!CurrentForm.IsSubForm && NavigatableForms[peekIndex].IsSubForm)
                    {
                        // goto optional form
                        m_FormStack.Pop();
                        optionalFormStack.Push(peekIndex);
                    }
                    else
                    {
                        // found non-optional form
                        formIndex = peekIndex;
                        break;
                    }
                }

                // switch to form form the stack
                bool result;
                if (formIndex != -1)
                {
                    CurrentFormIndex = formIndex;
                    result = (CurrentFormIndex == formIndex);
                }
                else
                {
                    // An empty stack after skipping means nothing is left behind, so the workflow
                    // is cancelled.
                    result = Cancel();
                }
                // success?
                if (!result)
                {
                    // rebuild stack
                    while (optionalFormStack.Count != 0)
                    {
                        m_FormStack.Push(optionalFormStack.Pop());
                    }

                    m_FormStack.Push(CurrentFormIndex);
                }
            }

            return CurrentForm;
        }

        /// <summary>
        /// Goes to the next form in forms collection.
        /// </summary>
        /// <returns>
        /// The instance of IWorkflowForm corresponding to the next form.
        /// </returns>
        public virtual IWorkflowForm Next()
        {
            // At the last form this is a no-op that returns the current form. From -1 it moves to
            // index 0.
            if (CurrentFormIndex < NavigatableForms.Count - 1)
            {
                int index = CurrentFormIndex + 1;
                CurrentFormIndex = index;

                // The push happens only if the switch was not vetoed, so the stack records forms
                // actually shown.
                if (CurrentFormIndex == index)
                {
                    m_FormStack.Push(CurrentFormIndex);
                }
            }

            return CurrentForm;
        }

        /// <summary>
        /// Goes to the form at the specified index in forms collection.
        /// </summary>
        /// <param name="index">The index corresponding to the target form.</param>
        /// <returns>The form instance.</returns>
        /// <exception cref="System.ArgumentException">
        /// The value of index is negative.
        /// The value of index is greater than the count of workflow navigatable forms.
        /// </exception>
        public IWorkflowForm Goto(int index)
        {
            if (index < 0)
            {
                throw new ArgumentException("The value of index should not be negative.", "index");
            }
            // The range is checked here as well as in the setter, so callers get an error that
            // names index.
            if (index >= NavigatableForms.Count)
            {
                throw new ArgumentException("The value of index should be below the count of forms in the workflow.", "index");
            }

            int previousFormIndex = CurrentFormIndex;
            CurrentFormIndex = index;
            // Reselecting the same form pushes nothing, so repeated Goto calls do not grow the
            // back stack.
            if (CurrentFormIndex == index && previousFormIndex != index)
            {
                m_FormStack.Push(CurrentFormIndex);
            }

            return CurrentForm;
        }

        /// <summary>
        /// Finishes the workflow.
        /// </summary>
        /// <returns>True if workflow was finished successfully, false otherwise</returns>
        /// <exception cref="System.InvalidOperationException">
        /// The workflow is not running.
        /// </exception>
        public virtual bool Finish()
        {
            lock (this)
            {
                if (!IsRunning)
                {
                    throw new InvalidOperationException("The workflow is not running.");
                }

                // Reset also clears the back stack, so a later run starts with empty history.
                Reset();
                if (WorkflowFinished != null)
                {
                    var args = new WorkflowFinishedEventArgs(this);
                    // A workflow has ended successfully
                    WorkflowFinished(this, args);
                }
                return true;
            }
        }

        /// <summary>
        /// Terminates the workflow.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// The workflow is not running.
        /// </exception>
        public virtual void Terminate()
        {
            // This is the only end-of-workflow method that takes no lock on this.
            if (!IsRunning)
            {
                throw new InvalidOperationException("The workflow is not running.");
            }

            Reset();
            if (WorkflowFinished != null)
            {
                var args = new WorkflowFinishedEventArgs(this);
                // A workflow has ended
                WorkflowFinished(this, args);
            }
        }

        /// <summary>
        /// Occurs when the workflow has been finished.
        /// </summary>
        public event EventHandler<WorkflowFinishedEventArgs> WorkflowFinished;

        /// <summary>
        /// Occurs when a form has been changed.
        /// </summary>
        public event EventHandler<FormChangedEventArgs> FormChanged;

        #region Dispose

        /// <summary>
        /// Performs tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; 
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }
            foreach (var form in m_NavigatableForms)
            {
                // A form with a null Form throws NullReferenceException. The loop runs only when
                // disposing is true.
                form.Form.Dispose();
            }
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="WorkflowBase"/> is reclaimed by garbage collection.
        /// </summary>
        ~WorkflowBase()
        {
            // The finalizer runs on the finalizer thread and leaves the forms' managed controls alone.
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// Activates the workflow.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// The workflow is not running.
        /// </exception>
        public virtual void Activate()
        {
            if (!IsRunning)
            {
                throw new InvalidOperationException("The workflow is not running.");
            }

            if (CurrentForm != null)
            {
                // The result of OnFormSwitchingIn is ignored here, so a form cannot refuse
                // reactivation.
                CurrentForm.OnFormSwitchingIn();
            }

            // Re-raising FormChanged lets listeners redraw for the current form without any switch
            // taking place.
            FireFormChangedEvent();

            if (CurrentForm != null)
            {
                CurrentForm.OnFormSwitchedIn();
            }
        }

        #endregion
    }
}
