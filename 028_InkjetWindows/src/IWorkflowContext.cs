/*
 * Contract for a per-workflow store of parameters, each addressed by its parameter type together
 * with an integer id, offering set, get, remove and clear.
 */
using System;

namespace Inkjet.Windows
{
    public interface IWorkflowContext
    {
        void SetParameter<T>(int id, IWorkflowParameter parameter) where T : IWorkflowParameter;

        void SetParameter(Type parameterType, int id, IWorkflowParameter parameter);

        T GetParameter<T>(int id) where T : IWorkflowParameter;

        T GetParameter<T>() where T : IWorkflowParameter;

        IWorkflowParameter GetParameter(Type parameterType, int id);

        void Remove<T>(int id) where T : IWorkflowParameter;

        void Remove(Type parameterType, int id);

        void Clear();
    }
}
