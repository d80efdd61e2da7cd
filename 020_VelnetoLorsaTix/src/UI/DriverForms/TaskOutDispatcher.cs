/*
 * Sends XML tasks over one outgoing socket as UTF-8, with a choice of two serialisations:
 * ConstructXmlTask or ConstructXmlTaskPassThroughHippo. Start connects once, and Stop or the
 * finalizer closes the socket. When not started, or when XML construction fails, a send logs and
 * returns without telling the caller, and the write status and byte count are ignored.
 */
using System;
using System.Text;
using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;

namespace Velneto.LorsaTix.UI.DriverForms
{
  public class TaskOutDispatcher
  {
    private OsSocket       m_ossocket;

    ~TaskOutDispatcher()
    {
      this.Stop();
    }

    /// <summary>
    /// Returns true at once when already connected, ignoring the new address and port.
    /// </summary>
    public bool Start(string a_strAddress, string a_strPort)
    {
      if(m_ossocket != null)
      {
        return true;
      }

      if(string.IsNullOrEmpty(a_strAddress))
      {
        Log.WriteMessage("No address");
        return false;
      }

      if(string.IsNullOrEmpty(a_strPort))
      {
        Log.WriteMessage("No port");
        return false;
      }

      this.m_ossocket = new OsSocket();

      if(this.m_ossocket == null)
      {
        Log.WriteMessage("Failed to new OsSocket");
        return false;
      }

      if(OsStatus.OsSts.Success != this.m_ossocket.Connect(a_strAddress, a_strPort))
      {
        Log.WriteMessage("Can't connect to the socket " + a_strAddress + ":" + a_strPort);
        // Clearing the field on failure lets a later Start try again.
        this.m_ossocket = null;
        return false;
      }

      return true;
    }

    public void Stop()
    {
      if(m_ossocket != null)
      {
        m_ossocket.Close();
        m_ossocket = null;
      }
    }

    /// <summary>
    /// A null task throws ArgumentNullException; all other failures only log and return.
    /// </summary>
    public void SendTask(Task a_task)
    {
      int iBytesWritten = 0;

      if(a_task == null)
      {
        Log.WriteMessage("Null argument: a_task");
        throw new ArgumentNullException();
      }

      if(m_ossocket == null)
      {
        Log.WriteMessage("Cannot send task because OsSocket is null");
        return;
      }

      String strTask = XmlInterface.ConstructXmlTask(a_task);

      if(strTask == null)
      {
        Log.WriteMessage("Could not convert Task to XML");
        return;
      }

      Log.WriteDebugMessage(strTask);

      byte[] aTaskBuffer = Encoding.UTF8.GetBytes(strTask);
      // The Write status is not checked, so a failed write goes unnoticed by the caller.
      m_ossocket.Write(aTaskBuffer, 0, aTaskBuffer.Length, ref iBytesWritten);
    }

    /// <summary>
    /// Same flow as SendTask but serialised with ConstructXmlTaskPassThroughHippo.
    /// </summary>
    public void SendTaskPassThroughHippo(Task a_task)
    {
      int iBytesWritten = 0;

      if(a_task == null)
      {
        Log.WriteMessage("Null argument: a_task");
        throw new ArgumentNullException();
      }

      if(m_ossocket == null)
      {
        Log.WriteMessage("Cannot send task because OsSocket is null");
        return;
      }

      String strTask = XmlInterface.ConstructXmlTaskPassThroughHippo(a_task);

      if(strTask == null)
      {
        Log.WriteMessage("Could not convert Task to XML");
        return;
      }

      Log.WriteDebugMessage(strTask);

      byte[] aTaskBuffer = Encoding.UTF8.GetBytes(strTask);
      m_ossocket.Write(aTaskBuffer, 0, aTaskBuffer.Length, ref iBytesWritten);
    }
  }
}
