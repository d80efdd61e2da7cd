using System.Collections.Generic;
using System.Windows.Forms;
using Inkjet.HomeCenter.Properties;
using Stubs.Taskbar;

namespace Inkjet.HomeCenter
{
    /// <summary>
    /// Puts the home center's start-up commands (-Edit, -Scan, ...) in its taskbar jump list, or
    /// takes them out again (the installer starts the program with -CreateJumpList/-ClearJumpList).
    /// </summary>
    public class JumpListCreator
    {
        private static readonly JumpListCreator m_Instance = new JumpListCreator();

        /// <summary>
        /// One jump list under the id AiOHomeCenter, shared by AddTasks and RemoveTasks through the
        /// single instance.
        /// </summary>
        private readonly TaskbarJumpList m_JumpList = new TaskbarJumpList("AiOHomeCenter");

        public static JumpListCreator Instance
        {
            get { return m_Instance; }
        }

        public void AddTasks()
        {
            // Every task starts this same executable; only the argument differs.
            string path = Application.ExecutablePath;
            List<JumpListTask> tasks = new List<JumpListTask>();
            tasks.Add(CreateTask(Resources.PrintTaskName, path, HomeCenterStartupType.Edit));
            tasks.Add(CreateTask(Resources.VideoPrintingTaskName, path, HomeCenterStartupType.VideoPrinting));
            tasks.Add(CreateTask(Resources.ThreeDPrintingTaskName, path, HomeCenterStartupType.ThreeDPrinting));
            tasks.Add(CreateTask(Resources.ScanTaskName, path, HomeCenterStartupType.Scan));
            tasks.Add(CreateTask(Resources.ToolsTaskName, path, HomeCenterStartupType.Tools));
            tasks.Add(CreateTask(Resources.OrderSuppliesTaskName, path, HomeCenterStartupType.OrderSupplies));
            tasks.Add(CreateTask(Resources.CloudPrintingSetupTaskName, path, HomeCenterStartupType.CloudPrintingSetup));
            m_JumpList.SetTasks(tasks);
        }

        public void RemoveTasks()
        {
            m_JumpList.Clear();
        }

        private static JumpListTask CreateTask(string title, string path, HomeCenterStartupType startupType)
        {
            // The argument is the enum name with a dash: HomeCenterStartupType.Scan gives "-Scan",
            // so renaming a member changes what the started program receives.
            return new JumpListTask { Title = title, ApplicationPath = path, Arguments = "-" + startupType };
        }
    }
}
