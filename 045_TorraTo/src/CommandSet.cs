using System.Data;

namespace TorraTo
{
    /// <summary>
    /// The updater command set read from the downloaded UpdaterCommands.xml: one CommandTable row
    /// per printer model with the model's folder and the debug-monitor commands of each step.
    /// </summary>
    public class CommandSet : DataSet
    {
        private static readonly string[] s_Columns =
        {
            "model", "path", "enter", "exit", "read", "read_options", "write", "write_options",
            "load", "load_options", "flash", "flash_options", "reset",
        };

        private readonly DataTable m_CommandTable;

        public CommandSet()
        {
            DataSetName = "CommandSet";
            m_CommandTable = new DataTable("CommandTable");
            foreach (string column in s_Columns)
            {
                DataColumn dataColumn = m_CommandTable.Columns.Add(column, typeof(string));
                dataColumn.DefaultValue = string.Empty;
            }
            Tables.Add(m_CommandTable);
        }

        public DataTable CommandTable
        {
            get { return m_CommandTable; }
        }
    }
}
