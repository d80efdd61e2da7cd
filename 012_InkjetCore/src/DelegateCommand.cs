/*
 * Adapts delegates to the ICommand interface. The generic form passes a typed parameter to its
 * action and predicate, and the non-generic form ignores the parameter. A command with no
 * predicate can always execute. CanExecuteChanged fires only when RaiseCanExecuteChanged is
 * called, so owners must call it whenever the predicate's inputs change.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace Inkjet.Core
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> m_ExecuteMethod;
        private readonly Predicate<T> m_CanExecuteMethod;

        #region ICommand Members
        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, null)
        { }

        public DelegateCommand(Action<T> executeMethod, Predicate<T> canExecuteMethod)
        {
            if (executeMethod == null)
            {
                throw new ArgumentNullException("executeMethod");
            }

            m_ExecuteMethod = executeMethod;
            m_CanExecuteMethod = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Returns true when no predicate was supplied; otherwise it returns the predicate's answer
        /// for this parameter.
        /// </summary>
        public bool CanExecute(T parameter)
        {
            return m_CanExecuteMethod == null || m_CanExecuteMethod(parameter);
        }

        public void Execute(T parameter)
        {
            if (m_ExecuteMethod == null)
            {
                return;
            }

            m_ExecuteMethod(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged();
        }

        protected virtual void OnCanExecuteChanged()
        {
            // Copies the handler list to a local, so a handler removed between the null check and
            // the call cannot leave a null to invoke.
            EventHandler evH = CanExecuteChanged;
            if (evH != null)
            {
                evH(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The object parameter is cast to T, so an argument of another type throws
        /// InvalidCastException, and null throws when T is a value type.
        /// </summary>
        bool ICommand.CanExecute(object parameter)
        {
            return this.CanExecute((T)parameter);
        }

        void ICommand.Execute(object parameter)
        {
            this.Execute((T)parameter);
        }

        #endregion
    }

    public class DelegateCommand : ICommand
    {
        private readonly Action m_ExecuteMethod;
        private readonly Func<bool> m_CanExecuteMethod;
        
        #region ICommand Members
        public DelegateCommand(Action execute)
            : this(execute, null)
        { }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            m_ExecuteMethod = execute;
            m_CanExecuteMethod = canExecute;
        }

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            return (m_CanExecuteMethod == null || m_CanExecuteMethod());
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// The parameter is ignored because the action takes none.
        /// </summary>
        public void Execute(object parameter)
        {
            m_ExecuteMethod();
        }

        #endregion

        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged();
        }

        protected virtual void OnCanExecuteChanged()
        {
            EventHandler evH = CanExecuteChanged;
            // Same local copy as in the generic command, so the null check and the invocation see
            // the same handler list.
            if (evH != null)
            {
                evH(this, EventArgs.Empty);
            }
        }
    }
}
