/*
 * Converts between task XML strings and Task objects that hold Commands and Arguments.
 * ParseXmlTask loads the string and reads the id and reply attributes of the document's first
 * child. It then hands each child node of that element to ParseCommand, which sorts the node's
 * children into plain arguments or one level of subcommand arguments. ConstructXmlTask and
 * ConstructXmlTaskPassThroughHippo build the reverse by string concatenation, then write the total
 * UTF-8 size into the header's bytes attribute.
 */
using System;
using System.Collections;
using System.Xml;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// Contains routines to go to and from various parts of the Xml based
	/// interface of the driver.
	/// </summary>
	public class XmlInterface
	{
		public static Task ParseXmlTask(string a_strTask)
		{
			if (a_strTask == null)
			{
				Log.WriteMessage("Null argument: a_strTask");
				throw new ArgumentNullException();
			}

			XmlDocument xmldoc = null;
			XmlNode xmlnodeTask = null;
			try
			{
				xmldoc = new XmlDocument();
				xmldoc.LoadXml(a_strTask);
				// The document's first child is taken as the task element, and its child nodes are
				// read as the commands.
				xmlnodeTask = xmldoc.FirstChild;
			}
			catch (Exception e)
			{
				Log.WriteMessage("Error parsing task");
				Log.WriteMessage(e.Message);
				return null;
			}

			Task task = new Task();
			try
			{
				// A missing attribute gives a null reference, and a non-numeric or out-of-range
				// value throws in Parse; both reach the catch, so the task is rejected below.
				task.TaskId = long.Parse(xmlnodeTask.Attributes["id"].Value);
				task.ReplyId = long.Parse(xmlnodeTask.Attributes["reply"].Value);
			}
			catch
			{
				task.TaskId = task.ReplyId = -1;
			}
			// A value that parses to -1 is rejected the same way as a parse failure.
			if (task.TaskId == -1 || task.ReplyId == -1)
			{
				Log.WriteMessage("Task is missing or has invalid attributes.");
				return null;
			}

			for (XmlNode xmlnodeChild = xmlnodeTask.FirstChild; xmlnodeChild != null; xmlnodeChild = xmlnodeChild.NextSibling)
			{
				Command command = ParseCommand(xmlnodeChild);
				if (command != null)
				{
					task.Commands.Add(command);
				}
			}

			return task;
		}

		public static string ConstructXmlTask(Task a_task)
		{
			if (a_task == null)
			{
				Log.WriteMessage("Null argument: a_task");
				throw new ArgumentNullException();
			}

			// The bytes attribute is left empty here and filled in once the full text is known.
			// Ids are zero-padded to 20 digits, so 42 becomes 00000000000000000042.
			string strTask = "<task id='" + a_task.TaskId.ToString("D20") + "' reply='" + a_task.ReplyId.ToString("D20") + "' bytes=>\n";
			foreach (Command command in a_task.Commands)
			{
				strTask += "\t<" + command.Name + ">\n";
				foreach (Argument argument in command.Arguments)
				{
					if (!argument.Subcommand)
					{
						strTask += "\t\t<" + argument.Name + ">" + argument.Value + "</" + argument.Name + ">\n";
					}
					else
					{
						strTask += "\t\t<" + argument.Name + ">\n";
						foreach (Argument subargument in argument.SubcommandArguments)
						{
							strTask += "\t\t\t<" + subargument.Name + ">" + subargument.Value + "</" + subargument.Name + ">\n";
						}
						strTask += "\t\t</" + argument.Name + ">\n";
					}
				}
				strTask += "\t</" + command.Name + ">\n";
			}
			strTask += "</task>";

			// The 22 counts the text inserted next: a quote, 20 digits and a quote, each one byte
			// in UTF-8. The stored count therefore equals the byte length of the final string; a
			// 100-byte body gives 122.
			long lBytes = (long)System.Text.Encoding.UTF8.GetByteCount(strTask) + 22;
			// IndexOf finds the header's bytes= because the header is the first text written.
			strTask = strTask.Insert(strTask.IndexOf("bytes=") + 6, "'" + lBytes.ToString("D20") + "'");

			return strTask;
		}

		public static string ConstructXmlTaskPassThroughHippo(Task a_task)
		{
			if (a_task == null)
			{
				Log.WriteMessage("Null argument: a_task");
				throw new ArgumentNullException();
			}

			string strTask = "<task id='" + a_task.TaskId.ToString("D20") + "' reply='" + a_task.ReplyId.ToString("D20") + "' bytes=>\n";
			// Commands are nested inside one passthroughhippo element, and each argument is
			// written as a single leaf from its Value whatever its Subcommand flag.
			strTask += "\t<passthroughhippo>\n";
			foreach (Command command in a_task.Commands)
			{
				strTask += "\t\t<" + command.Name + ">\n";
				foreach (Argument argument in command.Arguments)
				{
					strTask += "\t\t\t<" + argument.Name + ">" + argument.Value + "</" + argument.Name + ">\n";
				}
				strTask += "\t\t</" + command.Name + ">\n";
			}
			strTask += "\t</passthroughhippo>\n";
			strTask += "</task>";

			long lBytes = (long)System.Text.Encoding.UTF8.GetByteCount(strTask) + 22;
			strTask = strTask.Insert(strTask.IndexOf("bytes=") + 6, "'" + lBytes.ToString("D20") + "'");
			return strTask;
		}

		private static Command ParseCommand(XmlNode a_xmlnodeCmd)
		{
			if (a_xmlnodeCmd == null)
			{
				Log.WriteMessage("Null argument: a_xmlnodeCmd");
				throw new ArgumentNullException();
			}

			Command command = new Command();
			command.Name = a_xmlnodeCmd.Name;
			for (XmlNode xmlnodeArg = a_xmlnodeCmd.FirstChild; xmlnodeArg != null; xmlnodeArg = xmlnodeArg.NextSibling)
			{
				XmlNode xmlnodeSubarg = xmlnodeArg.FirstChild;
				// An argument counts as a subcommand when its first child has children of its own,
				// as in <arg><sub>v</sub></arg>. For <arg>v</arg> the first child is a text node
				// with none. An empty <arg><sub/></arg> takes the plain branch with an empty
				// value.
				if (xmlnodeSubarg != null && xmlnodeSubarg.HasChildNodes)
				{
					Argument argument = new Argument();
					argument.SubcommandArguments = new ArrayList();
					argument.Name = xmlnodeArg.Name;
					// The parent of a subcommand holds a fixed placeholder value, and its data
					// lives in SubcommandArguments.
					argument.Value = "subcommand";
					argument.Subcommand = true;
					for (; xmlnodeSubarg != null; xmlnodeSubarg = xmlnodeSubarg.NextSibling)
					{
						Argument subargument = new Argument();
						subargument.Name = xmlnodeSubarg.Name;
						subargument.Value = xmlnodeSubarg.InnerText;
						argument.SubcommandArguments.Add(subargument);
					}
					command.Arguments.Add(argument);
				}
				else
				{
					Argument argument = new Argument();
					argument.Name = xmlnodeArg.Name;
					argument.Value = xmlnodeArg.InnerText;
					command.Arguments.Add(argument);
				}
			}

			return command;
		}
	}
}
