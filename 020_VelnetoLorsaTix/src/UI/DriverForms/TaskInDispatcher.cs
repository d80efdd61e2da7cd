/*
 * Receives XML tasks from a socket on one background thread and hands them to an ITaskExecutor on
 * a second. The socket thread collects reads in a reassembly buffer and reads the bytes='N' header
 * near the start of each message to cut out whole tasks. Each task goes into a 16-slot ring of
 * strings that has one AutoResetEvent per slot. ReceiveTask takes slots in the same order, waiting
 * on each slot's event, and the dispatch thread calls it whenever TaskExecutor is set. Start
 * connects and starts both threads, Stop aborts them and closes the socket, and read failures end
 * the whole process.
 */
using System;
using System.Text;
using System.Threading;

using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging; 
using Velneto.LorsaTix.OS.XmlTaskInterface; 

namespace Velneto.LorsaTix.UI.DriverForms
{
  public class TaskInDispatcher
  {
    /// <summary>
    /// Ring size; the producer index iTaskSlot and the consumer index m_iNextTaskFromQ both wrap at
    /// 16 and move in step, which keeps tasks in arrival order.
    /// </summary>
    const int TASK_Q_SIZE          =   16;

    private OsSocket          m_ossocket;
    /// <summary>
    /// Zero selects the default read timeout rule in SocketThread; see the Timeout setter.
    /// </summary>
    private TimeSpan          m_timespan = TimeSpan.Zero;
    private ITaskExecutor     m_itaskexecutor;
    /// <summary>
    /// Guards only the executor reference, not the execution of tasks.
    /// </summary>
    private object            m_objectTaskExecutorLock;

    /// <summary>
    /// A null slot is free; the socket thread fills it and ReceiveTask sets it back to null after
    /// parsing.
    /// </summary>
    private string[]          m_astrTasks;
    private AutoResetEvent[]  m_aautoreseteventGotTask;
    private int               m_iNextTaskFromQ;
    private Thread            m_threadSocket;
    private Thread            m_threadDispatch;
    /// <summary>
    /// Cleared after the first successful read; until then a read timeout ends the process instead
    /// of being retried.
    /// </summary>
    private bool              m_blFirstPass = true;
    
    public TaskInDispatcher()
    {
      this.m_astrTasks = new string[TASK_Q_SIZE];

      for (int i = 0; i < TASK_Q_SIZE; i++)
      {
        this.m_astrTasks[i] = null;
      }

      this.m_aautoreseteventGotTask = new AutoResetEvent[TASK_Q_SIZE];

      for (int i = 0; i < TASK_Q_SIZE; i++)
      {
        this.m_aautoreseteventGotTask[i] = new AutoResetEvent(false);
      }

      this.m_objectTaskExecutorLock = new Object();
    }

    ~TaskInDispatcher()
    {
      this.Stop();
    }

    /// <summary>
    /// Returns true at once when already connected, without checking the threads. If a thread fails
    /// to start it returns false but leaves the socket connected, so a later Start also returns
    /// true.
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
        this.m_ossocket = null;
        return false;
      }

      try
      {
        m_threadSocket = new Thread(new ThreadStart(this.SocketThread));
        m_threadSocket.Name = this.GetType().Name + " - SocketThread";
        m_threadSocket.IsBackground = true;
        m_threadSocket.Priority = ThreadPriority.Normal;
        m_threadSocket.Start();
      }
      catch(System.Exception e)
      {
        Log.WriteMessage("Unable to start SocketThread");
        Log.WriteMessage(e.Message);
        return false;
      }

      try
      {
        m_threadDispatch = new Thread(new ThreadStart(this.DispatchThread));
        m_threadDispatch.Name = this.GetType().Name + " - DispatchThread";
        m_threadDispatch.IsBackground = true;
        m_threadDispatch.Priority = ThreadPriority.Normal;
        m_threadDispatch.Start();
      }
      catch(System.Exception e)
      {
        Log.WriteMessage("Unable to start DispatchThread");
        Log.WriteMessage(e.Message);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Aborts both threads before closing the socket, so the socket thread is not left reading from
    /// a closed socket.
    /// </summary>
    public void Stop()
    {
      if (m_threadSocket != null)
      {
        if (m_threadSocket.IsAlive) {
          // We want to terminate socket thread:
          // abort will do it even if the thread is blocked by a socket call
          m_threadSocket.Abort();
        }
        m_threadSocket = null;
      }

      if (m_threadDispatch != null)
      {
        if (m_threadDispatch.IsAlive) {
          // We want to terminate dispatch thread:
          // abort will do it even if the thread is blocked by a socket call
          m_threadDispatch.Abort();
        }
        m_threadDispatch = null;
      }

      if(m_ossocket != null)
      {
        m_ossocket.Close();
        m_ossocket = null;
      }
    }

    /// <summary>
    /// Polls the current slot's event every 250 ms and returns null as soon as the socket thread is
    /// gone. Each successful WaitOne consumes that slot's signal, which is what keeps the consumer
    /// in step with the producer.
    /// </summary>
    public Task ReceiveTask()
    {
      if (null == m_ossocket)
      {
        Log.WriteMessage("Must call Start before RecieveTask");
        return null;
      }

      do
      {
        if (m_threadSocket == null
        || !m_threadSocket.IsAlive)
        {
          Log.WriteDebugMessage("m_threadsocket is null or !alive; which should be ok");
          return null;
        }
      }
      while (!m_aautoreseteventGotTask[m_iNextTaskFromQ].WaitOne(250,false));

      Log.WriteDebugMessage(m_astrTasks[m_iNextTaskFromQ]);
      Task task = XmlInterface.ParseXmlTask(m_astrTasks[m_iNextTaskFromQ]);

      // Frees the slot only after parsing, which is what releases a socket thread spinning on it.
      m_astrTasks[m_iNextTaskFromQ] = null;
      if (++m_iNextTaskFromQ >= TASK_Q_SIZE)
      {
        m_iNextTaskFromQ = 0;
      }

      return task;
    }

    private void SocketThread()
    {
      int					   iTaskSlot = 0;
      byte[]           abyTaskMessage = new byte[131072];
      byte[]           abyTaskacquire = new byte[131072];
      // Applies only to timeouts after the first successful read; any other failed status ends the
      // process on the first attempt.
      int              iRetry = 3; //3 tries

      abyTaskMessage.Initialize();
      abyTaskacquire.Initialize();

      int         iFullTaskCharacterCount = 0;

      while (true)
      {
        int         iOsRead = 0;
        // Timeout is in milliseconds. When it is zero the first read waits up to 60000 and later
        // reads pass -1. A Timeout of 5 s gives 5000 for every read, including the first.
        int         i32Timeout = (int)this.m_timespan.TotalMilliseconds;
        if (0 == i32Timeout)
        {
          i32Timeout = -1;

          if (m_blFirstPass)
          {
            i32Timeout = 60000;
          }
        }
        int         i = 0;

        for (; i < iRetry; i++)
        {
          OsStatus.OsSts         osstatus;
          osstatus = this.m_ossocket.Read(abyTaskMessage, 0, abyTaskMessage.Length, ref iOsRead, i32Timeout);

          if (OsStatus.OsSts.Success == osstatus)
          {
            m_blFirstPass = false;
            break;
          }
          else if (OsStatus.OsSts.Timeout == osstatus)
          {
            if (!m_blFirstPass)
            {
              continue;
            }
            Log.WriteMessage("First pass timeout...");
          }

          Log.WriteMessage("Failed to read...");

          // Reached on a non-timeout failure, or on a timeout before any successful read.
          System.Environment.Exit(-88);
        }

        // All three reads timed out; with a 5 s Timeout, 15 s without data ends the process.
        if (i == iRetry)
        {
          Log.WriteMessage("Failed to read, index=" + i + ", iRetry=" + iRetry + ", i32Timeout=" + i32Timeout);
          System.Environment.Exit(-88);
        }

        // Copies only as much as fits in the 128 KiB reassembly buffer; for example, with 131000
        // bytes held, a 200-byte read copies 72 and drops the rest.
        int iCopied = Math.Max(0, Math.Min(iOsRead, abyTaskacquire.Length - iFullTaskCharacterCount));
        Array.Copy(abyTaskMessage, 0, abyTaskacquire, iFullTaskCharacterCount, iCopied);

        iFullTaskCharacterCount += iCopied;

        // Extracts as many complete tasks as the buffer holds before reading again.
        while (iFullTaskCharacterCount > 0)
        {
          // The bytes=' attribute must begin within the first 100 bytes to be found.
          string strTask = Encoding.UTF8.GetString(abyTaskacquire,0,Math.Min(100, iFullTaskCharacterCount));
          string strTaskCharacterCount;

          try
          {
            // Takes exactly 20 characters after bytes=' and throws when the attribute is absent or
            // fewer than 20 characters follow. The count must therefore fill those 20 characters
            // as an integer with optional surrounding whitespace, such as "00000000000000000512";
            // a short "512'" part fails TryParse.
            strTaskCharacterCount = strTask.Substring(strTask.IndexOf("bytes='")).Substring("bytes='".Length, 20);
          }
          catch (ArgumentOutOfRangeException)
          {
            // no bytes attr is in the task yet; read from the socket again
            break;
          }

          int          iTaskCharacterCount;
          string       strTaskFull;

          // The count covers the whole message from byte 0, and a bad count discards everything
          // buffered, including any following tasks.
          if (!int.TryParse(strTaskCharacterCount, out iTaskCharacterCount)
           || iTaskCharacterCount <= 0
           || iTaskCharacterCount > abyTaskacquire.Length)
          {
            Log.WriteMessage("Invalid task byte count, discarding received data");
            iFullTaskCharacterCount = 0;
            break;
          }

          if (iTaskCharacterCount == iFullTaskCharacterCount)
          {
            strTaskFull = Encoding.UTF8.GetString(abyTaskacquire, 0, iTaskCharacterCount);

            iFullTaskCharacterCount = 0;
          }
          else if (iTaskCharacterCount < iFullTaskCharacterCount)
          {
            // More data than one task: for example, with 700 bytes held and a count of 512, the
            // first 512 bytes form the task, the remaining 188 move to the front and the loop
            // continues.
            strTaskFull = Encoding.UTF8.GetString(abyTaskacquire,0,iTaskCharacterCount);

            Array.Copy(abyTaskacquire, iTaskCharacterCount, abyTaskacquire, 0, iFullTaskCharacterCount-iTaskCharacterCount);

            iFullTaskCharacterCount -= iTaskCharacterCount;
          }
          else
          {
            // We don't have a full task yet; so we need to go back and read from the socket again
            break;
          }


          // Spins until ReceiveTask frees this slot; while the ring is full no more data is read
          // from the socket.
          while (null != m_astrTasks[iTaskSlot])
          {
          }
          m_astrTasks[iTaskSlot] = strTaskFull;
          // Wakes a ReceiveTask waiting on this slot.
          m_aautoreseteventGotTask[iTaskSlot].Set();

          if (++iTaskSlot >= TASK_Q_SIZE)
          {
            iTaskSlot = 0;
          }

          Thread.Sleep(0);
        }
      }
    }

    /// <summary>
    /// Spins with Sleep(0) while no executor is set, and backs off 250 ms when ReceiveTask returns
    /// null. Any exception from ExecuteTask other than an abort or interrupt ends the process with
    /// code -11.
    /// </summary>
    private void DispatchThread()
    {
      try 
      { 
        while (true)
        {
          int  i32SleepMilliseconds = 0;

          if (null != TaskExecutor)
          {
            Task task = ReceiveTask();

            if (null != task)
            {
              TaskExecutor.ExecuteTask(task);
            }
            else
            {
              i32SleepMilliseconds = 250;
            }
          }

          Thread.Sleep(i32SleepMilliseconds);
        }
      } 
      catch (Exception ex)
      { 
        if (ex is ThreadAbortException || ex is ThreadInterruptedException) 
        {
          Log.WriteDebugMessage("Gracefully exiting dispatch thread...");
        }
        else
        {
          Log.WriteMessage(ex.Message);
          Log.WriteMessage("VERY BAD: EXITING DISPATCH THREAD AND APP...");
          System.Environment.Exit(-11);
        }
      } 
    }

    /// <summary>
    /// Can be set before or after Start; DispatchThread reads it on every loop, so a change affects
    /// the next task.
    /// </summary>
    public ITaskExecutor TaskExecutor
    {
      set
      {
        lock(m_objectTaskExecutorLock)
        {
          this.m_itaskexecutor = value;
        }
      }

      get
      {
        lock(m_objectTaskExecutorLock)
        {
          return this.m_itaskexecutor;
        }
      }
    }

    /// <summary>
    /// Write-only; SocketThread reads it before every read without the lock, so a change applies
    /// from the next read.
    /// </summary>
    public TimeSpan Timeout
    {
      set
      {
        m_timespan = value;
      }
    }
  }
}
