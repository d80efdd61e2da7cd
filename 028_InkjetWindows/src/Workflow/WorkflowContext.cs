/*
 * Stores workflow parameters in a dictionary keyed by parameter type and id, guarding each
 * dictionary access with a private lock object. Generic members pass typeof(T) as the type, so a
 * value stored under one type is found only under that exact type, not a base or interface.
 * Setting replaces any value already at the key, and getting a missing key yields null.
 */
using System;
using System.Collections.Generic;

namespace Inkjet.Windows.Workflow
{
    public class WorkflowContext : IWorkflowContext
    {
        /// <summary>
        /// Value-type key using default struct equality, so two keys match when both the type and
        /// the id are equal.
        /// </summary>
        private struct WorkflowParameterKey
        {
            private Type m_ParameterType;
            private int m_Id;

            public WorkflowParameterKey(Type parameterType, int id)
            {
                m_ParameterType = parameterType;
                m_Id = id;
            }
        }

        private Dictionary<WorkflowParameterKey, IWorkflowParameter> m_Parameters = new Dictionary<WorkflowParameterKey, IWorkflowParameter>();
        private object m_SynchronizeRoot = new object();

        public void SetParameter<T>(int id, IWorkflowParameter parameter) where T : IWorkflowParameter
        {
            SetParameter(typeof(T), id, parameter);
        }

        /// <summary>
        /// Stores the parameter as given: Merge is not called, and it is not checked to be an
        /// instance of parameterType.
        /// </summary>
        public void SetParameter(Type parameterType, int id, IWorkflowParameter parameter)
        {
            if (parameterType == null)
            {
                throw new ArgumentNullException("parameterType");
            }
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            WorkflowParameterKey key = new WorkflowParameterKey(parameterType, id);
            lock (m_SynchronizeRoot)
            {
                m_Parameters[key] = parameter;
            }
        }

        /// <summary>
        /// The id a parameter has when the workflow keeps one parameter of its type.
        /// </summary>
        public const int Current = 0;

        public T GetParameter<T>(int id) where T : IWorkflowParameter
        {
            // A stored object that is not a T makes this cast throw; a missing entry gives null.
            return (T)GetParameter(typeof(T), id);
        }

        public T GetParameter<T>() where T : IWorkflowParameter
        {
            // Example: GetParameter<P>() reads the key (typeof(P), 0).
            return GetParameter<T>(Current);
        }

        public IWorkflowParameter GetParameter(Type parameterType, int id)
        {
            if (parameterType == null)
            {
                throw new ArgumentNullException("parameterType");
            }
            WorkflowParameterKey key = new WorkflowParameterKey(parameterType, id);

            IWorkflowParameter parameter;
            lock (m_SynchronizeRoot)
            {
                m_Parameters.TryGetValue(key, out parameter);
            }
            return parameter;
        }

        public void Remove<T>(int id) where T : IWorkflowParameter
        {
            Remove(typeof(T), id);
        }

        public void Remove(Type parameterType, int id)
        {
            if (parameterType == null)
            {
                throw new ArgumentNullException("parameterType");
            }
            WorkflowParameterKey key = new WorkflowParameterKey(parameterType, id);
            lock (m_SynchronizeRoot)
            {
                // Removing a key that is not present leaves the dictionary unchanged.
                m_Parameters.Remove(key);
            }
        }

        public void Clear()
        {
            lock (m_SynchronizeRoot)
            {
                m_Parameters.Clear();
            }
        }
    }
}
