/*
 * Contract for a workflow parameter that can combine with another.
 */
namespace Inkjet.Windows
{
    public interface IWorkflowParameter
    {
        IWorkflowParameter Merge(IWorkflowParameter parameter);
    }
}
