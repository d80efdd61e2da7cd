namespace Inkjet.HomeCenter
{
    /// <summary>
    /// TaskExecuted event handler delegate
    /// </summary>
    public delegate void TaskExecutedEventHandler();

    /// <summary>
    /// A unit of startup or shutdown work; Executed signals completion.
    /// </summary>
    public interface ITask
    {
        /// <summary>
        /// Occurs when Task is executed.
        /// </summary>
        event TaskExecutedEventHandler Executed;

        /// <summary>
        /// Executes this task.
        /// </summary>
        void Execute();
    }
}
