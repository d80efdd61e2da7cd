/*
 * Connects to a negotiation socket whose address and port come from environment variables, and
 * uses it to ask the peer for the address and port of other sockets. Each request is an XML task
 * built through XmlInterface and sent as UTF-8. The reply is read in one call into a 128 KiB
 * buffer and parsed back into a task whose commands are checked one by one. Start must succeed
 * first; otherwise sends fail and Stop does nothing. Task ids come from one static counter shared
 * by all instances.
 */
using System;
using System.Text;

using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging; 
using Velneto.LorsaTix.OS.XmlTaskInterface; 

namespace Velneto.LorsaTix.UI.DriverForms
{
  public class SocketNegotiation
  {
    /// <summary>
    /// Post-incremented per task, so the first task sent by any instance gets id 1, the next 2, and
    /// so on.
    /// </summary>
    private static long ms_lNextTaskId = 1;

    public enum SocketType
    {
      TaskUIToDriver = 1,
      TaskDriverToUI = 2,
      DataDriverToUI = 3
    }

    /// <summary>
    /// Null until Start connects, and null again after a failed connect or Stop; SendTask treats
    /// null as not started.
    /// </summary>
    private OsSocket m_ossocket;

    /// <summary>
    /// GARTEDOR_UIIP and GARTEDOR_UIPORT must both be set and non-empty, or nothing is connected.
    /// </summary>
    public bool Start()
    {
      string strAddress = null;
      string strPort    = null;

      strAddress = System.Environment.GetEnvironmentVariable("GARTEDOR_UIIP");
      strPort    = System.Environment.GetEnvironmentVariable("GARTEDOR_UIPORT");

      if(string.IsNullOrEmpty(strAddress))
      {
        Log.WriteMessage("Could not find environment variable GARTEDOR_UIIP");
        return false;
      }

      if(string.IsNullOrEmpty(strPort))
      {
        Log.WriteMessage("Could not find environment variable GARTEDOR_UIPORT");
        return false;
      }

      m_ossocket = new OsSocket();

      if(m_ossocket == null)
      {
        Log.WriteMessage("Failed to new OsSocket");
        return false;
      }

      // Clears the socket on failure so that a later Start can retry and Stop stays a no-op.
      if(OsStatus.OsSts.Success != m_ossocket.Connect(strAddress, strPort))
      {
        Log.WriteMessage("Can't connect to the driver negotiation socket");
        m_ossocket = null;
        return false;
      }

      return true;
    }

    /// <summary>
    /// Sends a close request before closing the socket; whether that send succeeded is not checked.
    /// </summary>
    public void Stop()
    {
      if(m_ossocket == null)
      {
        return;
      }

      Task task = new Task();
      task.TaskId = ms_lNextTaskId++;

      Command command = new Command();
      command.Name = "requestsocketclose";

      task.Commands.Add(command);

      SendTask(task);

      m_ossocket.Close();
      m_ossocket = null;
    }

    /// <summary>
    /// The ref values are written only when a valid reportsocket command arrives. A reply with no
    /// commands returns true and leaves them unchanged.
    /// </summary>
    public bool GetSocketAddress(SocketType a_sockettype, ref string a_strAddress, ref string a_strPort)
    {
      byte[] aTaskBuffer = new byte[131072];

      // Rejects out-of-range casts such as (SocketType)7, which would otherwise be sent as the
      // number's text.
      if(!Enum.IsDefined(typeof(SocketType), a_sockettype))
      {
        Log.WriteMessage("a_sockettype is not a valid SocketType");
        return false;
      }

      aTaskBuffer.Initialize();

      Task task = new Task();
      task.TaskId = ms_lNextTaskId++;

      Command command = new Command();
      command.Name = "getsocket";

      GetSocketArgs args = new GetSocketArgs();
      // The enum name is lowercased on the wire; for example TaskDriverToUI is sent as
      // "taskdrivertoui", and the same form is expected back.
      args.SocketType = a_sockettype.ToString().ToLowerInvariant();

      command.Arguments = args.ToArgs();

      task.Commands.Add(command);

      // SendTask returns 0 on any failure, including when Start was never called, so m_ossocket is
      // non-null by the Read below.
      int iBytesWritten = SendTask(task);

      if(iBytesWritten == 0)
      {
        Log.WriteMessage("Failed to send task to the driver");
        return false;
      }

      int iBytesRead = 0;

      if(OsStatus.OsSts.Success != m_ossocket.Read(aTaskBuffer, 0, 131072, ref iBytesRead, -1))
      {
        Log.WriteMessage("Failed to read the reply from the driver");
        return false;
      }

      // Only the bytes returned by this single Read are decoded and parsed.
      string strTask = Encoding.UTF8.GetString(aTaskBuffer, 0, iBytesRead);
      task = XmlInterface.ParseXmlTask(strTask);

      Log.WriteDebugMessage(strTask);
      
      // Every command must be a successful reportstatus or a matching reportsocket; any other name
      // falls out of the switch to the "Unexpected reply" failure, while continue skips it for the
      // two known names.
      foreach(Command commandReply in task.Commands)
      {
        switch(commandReply.Name)
        {
          case "reportstatus":

            ReportStatusArgs reportstatusargs = new ReportStatusArgs(commandReply.Arguments);

            if(reportstatusargs.Status != "success")
            {
              Log.WriteMessage("Could not get socket info from the driver");
              return false;
            }

            continue;

          case "reportsocket":

            ReportSocketArgs reportsocketargs = new ReportSocketArgs(commandReply.Arguments);

            if(reportsocketargs.SocketType != a_sockettype.ToString().ToLowerInvariant())
            {
              Log.WriteMessage("Driver reported back the wrong socket");
              return false;
            }

            if(String.IsNullOrEmpty(reportsocketargs.IPAddress) || String.IsNullOrEmpty(reportsocketargs.IPPort))
            {
              Log.WriteMessage("Driver did not provide connection information");
              return false;
            }

            // The outputs are set before later commands are checked, so a later failing command
            // returns false with the ref values already changed.
            a_strAddress = reportsocketargs.IPAddress;
            a_strPort = reportsocketargs.IPPort;

            continue;
        }

        Log.WriteMessage("Unexpected reply");
        return false;
      }

      return true;
    }

    /// <summary>
    /// Returns the number of bytes written, or 0 for a null task, a missing socket, a failed XML
    /// conversion or a failed write.
    /// </summary>
    private int SendTask(Task a_task)
    {
      int iBytesWritten = 0;

      if(a_task == null)
      {
        Log.WriteMessage("Null argument: a_task");
        return 0;
      }

      if(m_ossocket == null)
      {
        Log.WriteMessage("Cannot send task because Socket is null");
        return 0;
      }

      String strTask = XmlInterface.ConstructXmlTask(a_task);

      if(strTask == null)
      {
        Log.WriteMessage("Could not convert Task to XML");
        return 0;
      }

      Log.WriteDebugMessage(strTask);

      byte[] aTaskBuffer = Encoding.UTF8.GetBytes(strTask);

      if(OsStatus.OsSts.Success != m_ossocket.Write(aTaskBuffer, 0, aTaskBuffer.Length, ref iBytesWritten))
      {
        return 0;
      }

      return iBytesWritten;
    }

    /// <summary>
    /// No-op Constructor
    /// </summary>
    public SocketNegotiation()
    { }
  }
}
