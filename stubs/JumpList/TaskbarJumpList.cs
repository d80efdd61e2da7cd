// Stands in for the Windows taskbar jump list (the shell's COM ICustomDestinationList), which
// Mono does not have: the user tasks of a program are kept in a text file, one task a line
// ("title<TAB>path<TAB>arguments"), under the user's local application data.
using System;
using System.Collections.Generic;
using System.IO;

namespace Stubs.Taskbar
{
    /// <summary>One entry of a program's jump list: a title and the command it runs.</summary>
    public class JumpListTask
    {
        public string Title { get; set; }
        public string ApplicationPath { get; set; }
        public string Arguments { get; set; }
    }

    /// <summary>The jump list of one program, read and written as a whole.</summary>
    public class TaskbarJumpList
    {
        private readonly string m_File;

        public TaskbarJumpList(string applicationName)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "JumpLists");
            m_File = Path.Combine(folder, applicationName + ".tasks");
        }

        public string FilePath { get { return m_File; } }

        public IList<JumpListTask> Tasks
        {
            get
            {
                List<JumpListTask> tasks = new List<JumpListTask>();
                if (File.Exists(m_File))
                {
                    foreach (string line in File.ReadAllLines(m_File))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 3)
                        {
                            tasks.Add(new JumpListTask { Title = parts[0], ApplicationPath = parts[1], Arguments = parts[2] });
                        }
                    }
                }
                return tasks;
            }
        }

        public void SetTasks(IEnumerable<JumpListTask> tasks)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_File));
            List<string> lines = new List<string>();
            foreach (JumpListTask task in tasks)
            {
                lines.Add(task.Title + "\t" + task.ApplicationPath + "\t" + task.Arguments);
            }
            File.WriteAllLines(m_File, lines.ToArray());
        }

        public void Clear()
        {
            if (File.Exists(m_File))
            {
                File.Delete(m_File);
            }
        }
    }
}
