/*
 * Base parameter whose default Merge ignores the incoming parameter and returns itself.
 */
namespace Inkjet.Windows.Workflow
{
    public abstract class AbstractWorkflowParameter : IWorkflowParameter
    {
        public virtual IWorkflowParameter Merge(IWorkflowParameter parameter)
        {
            return this;
        }
    }
}
