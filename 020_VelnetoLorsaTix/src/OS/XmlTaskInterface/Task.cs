using System.Collections;




namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    /// <summary>
    /// A task with its ids and an ordered list of commands.
    /// </summary>
    public class Task
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public Task()
        {
            // Created here so Commands is not null on a new task.
            Commands = new ArrayList();
        } // Task()




        /// <remarks>
        /// Defines a constant invalid task ID
        /// </remarks>
        public static long INVALID_TASK_ID
        {
            // Returns -1. The TaskId field starts at 0, not at this value.
            get
            {
                return (-1);
            }
        } // INVALID_TASK_ID




        /// <remarks>
        /// Property that represents an operation request.
        /// </remarks>
        public long TaskId
        {
            get
            {
                return (m_lTaskId);
            }
            set
            {
                m_lTaskId = value;
            }
        } // TaskID




        /// <remarks>
        /// Property that represents an operation request.
        /// </remarks>
        public long ReplyId
        {
            get
            {
                return (m_lReplyId);
            }
            set
            {
                m_lReplyId = value;
            }
        } // ReplyID




        /// <remarks>
        /// Property that represents a list of commands to be executed during
        /// the performance of a task.
        /// </remarks>
        public ArrayList Commands
        {
            get
            {
                return (m_arraylistCommands);
            }
            set
            {
                m_arraylistCommands = value;
            }
        } // Commands




        private long m_lTaskId;

        private long m_lReplyId;

        private ArrayList m_arraylistCommands;


    } // class Task


} // namespace
