namespace Velneto.LorsaTix.UI.DriverForms
{
    using Velneto.LorsaTix.OS.XmlTaskInterface;

    /// <summary>
    /// Receives tasks from the UI and runs them.
    /// </summary>
    public interface ITaskExecutor
    {
        /// <summary>
        /// This function will execute the task.
        /// </summary>
        /// <param name="a_task"></param>
        void ExecuteTask(Velneto.LorsaTix.OS.XmlTaskInterface.Task a_task);
    }
}
