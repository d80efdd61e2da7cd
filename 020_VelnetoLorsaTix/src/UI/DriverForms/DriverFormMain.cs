/*
 * Turns XML tasks from a driver connection into updates on a Windows Forms driver window and
 * answers each task with TaskComplete. ExecuteTask runs twice per task when called off the UI
 * thread. The first pass, on the calling thread, pulls log text and image data from the driver
 * into shared fields. It then queues itself onto the UI thread, where every command is dispatched
 * to a handler. Run connects to the driver and issues the startup requests, and UICreate issues
 * further ones. TaskComplete watches two saved task ids to decide when to show the form and when
 * to call UIReady. UIExit shuts the application down and arms a background worker that ends the
 * process if shutdown stalls.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;

namespace Velneto.LorsaTix.UI.DriverForms
{
    /// <summary>
    /// Top-level driver form: the constructor makes it the main, current and parent driver form, so
    /// dialog and message commands land on this same window unless those properties are changed
    /// elsewhere.
    /// </summary>
    public class DriverFormMain : DriverFormBase, ITaskExecutor
    {
        /// <summary>
        /// Entry point for every task from the driver; safe to call from any thread, because a call
        /// off the UI thread re-enters itself through BeginInvoke, and only the UI-thread pass
        /// sends the reply.
        /// </summary>
        public virtual void ExecuteTask( Task a_task )
        {
            // A null task is logged and rejected with ArgumentNullException before any thread
            // check.
            if ( a_task == null )
            {
                Log.WriteMessage( "Null argument: a_task" );
                throw new ArgumentNullException();
            }
            // Off-UI-thread pass: only commands that need data transferred from the driver run
            // here, so that the transfer does not block the UI thread; all other command names are
            // ignored in this pass.
            if ( InvokeRequired )
            {
                if ( a_task.Commands != null )
                {
                    foreach ( Command command in a_task.Commands )
                    {
                        // A failing command is logged and skipped; the task is still marshalled to
                        // the UI thread below and still gets a reply.
                        try
                        {
                            switch ( command.Name )
                            {
                                case "reportlog":
                                    Log.WriteDebugMessage( "Processing command: " + command.ToString() );
                                    ReportLog( new ReportLogArgs( command.Arguments ) );
                                    break;

                                case "reportimage":
                                    Log.WriteDebugMessage( "Processing command: " + command.ToString() );
                                    ReportImage( new ReportImageArgs( command.Arguments ) );
                                    break;
                            }
                        }
                        catch ( Exception ex )
                        {
                            Log.WriteMessage( "Error executing command: " + command.Name );
                            Log.WriteMessage( ex.Message );
                        }
                    }
                }
                // Copies this task's results into locals so the queued delegate carries them even
                // if a later task on this thread overwrites m_strLogData, m_strLogType or m_image
                // before the UI thread runs it.
                String strLogData = m_strLogData;
                String strLogType = m_strLogType;
                Image image = m_image;
                // BeginInvoke returns without waiting; the delegate stores the copies in the
                // UI-side fields and then calls ExecuteTask again, which now takes the else
                // branch.
                BeginInvoke( (MethodInvoker)delegate
                {
                    m_strTaskLogData = strLogData;
                    m_strTaskLogType = strLogType;
                    m_imageTask = image;
                    ExecuteTask( a_task );
                } );
            }
            else
            {
                // UpdatingFromDriver stays true for the whole dispatch and is cleared before
                // TaskComplete, so anything TaskComplete triggers (showing the form, UIReady) runs
                // with it false.
                UpdatingFromDriver = true;
                // Layout of this form and its children is suspended while all commands apply their
                // changes, and resumed only after the reply at the end.
                SuspendAllLayouts( this );
                // A reportstatus command is not acted on inside the loop; its arguments are kept
                // and the status is sent with the reply. If several appear, only the last one
                // counts.
                ReportStatusArgs status = null;
                if ( a_task.Commands != null )
                {
                    foreach ( Command command in a_task.Commands )
                    {
                        Log.WriteDebugMessage( "Processing command: " + command.ToString() );
                        // CommandFilter returning true means the command was consumed elsewhere
                        // and is skipped here; a false result lets the switch handle it.
                        bool blExecute = CommandFilter( command );
                        if ( blExecute == false )
                        {
                            try
                            {
                                switch ( command.Name )
                                {
                                    case "dialogclear":
                                        // Clear commands go to DriverFormParent while show and
                                        // update commands go to DriverFormCurrent; both are this
                                        // form right after construction.
                                        DriverFormParent.DialogClear( new DialogClearArgs( command.Arguments ) );
                                        break;

                                    case "dialogshow":
                                        DriverFormCurrent.DialogShow( new DialogShowArgs( command.Arguments ) );
                                        break;

                                    case "dialogupdate":
                                        DriverFormCurrent.DialogUpdate( new DialogUpdateArgs( command.Arguments ) );
                                        break;

                                    case "messageclear":
                                        DriverFormParent.MessageClear( new MessageClearArgs( command.Arguments ) );
                                        break;

                                    case "messageshow":
                                        DriverFormCurrent.MessageShow( new MessageShowArgs( command.Arguments ) );
                                        break;

                                    case "notifydevicestatus":
                                        NotifyDeviceStatus( new NotifyDeviceStatusArgs( command.Arguments ) );
                                        break;

                                    case "reportaccesses":
                                        ReportAccesses( new ReportAccessesArgs( command.Arguments ) );
                                        break;

                                    case "reportallcamerawindowvalues":
                                        ReportAllCameraWindowValues( new ReportAllCameraWindowValuesArgs( command.Arguments ) );
                                        break;

                                    case "reportallversions":
                                        ReportAllVersions( new ReportAllVersionsArgs( command.Arguments ) );
                                        break;

                                    case "reportdebug":
                                        ReportDebug( new DebugArgs( command.Arguments ) );
                                        break;

                                    case "reportdeviceselection":
                                        ReportDeviceSelection( new ReportDeviceSelectionArgs( command.Arguments ) );
                                        break;

                                    case "reportecdo":
                                        ReportEcdo( new ReportEcdoArgs( command.Arguments ) );
                                        break;

                                    case "reportecdocustommultiple":
                                        ReportEcdoCustomMultiple( new ReportEcdoCustomMultipleArgs( command.Arguments ) );
                                        break;

                                    case "reportecdocustomnew":
                                        ReportEcdoCustomNew( new ReportEcdoCustomNewArgs( command.Arguments ) );
                                        break;

                                    case "reportecdocustomsingle":
                                        ReportEcdoCustomSingle( new ReportEcdoCustomSingleArgs( command.Arguments ) );
                                        break;

                                    case "reportenum":
                                        ReportEnum( new ReportEnumArgs( command.Arguments ) );
                                        break;

                                    // reportimage ignores its arguments on this pass and uses
                                    // m_imageTask, which the queued delegate set from the
                                    // off-thread pass.
                                    case "reportimage":
                                        // Hands over the image that the non-UI pass already fetched
                                        // for this task through ReportImage(ReportImageArgs).
                                        ReportImage( m_imageTask );
                                        break;

                                    case "reportinquiry":
                                        ReportInquiry( new ReportInquiryArgs( command.Arguments ) );
                                        break;

                                    case "reportlabels":
                                        ReportLabels( new ReportLabelsArgs( command.Arguments ) );
                                        break;

                                    case "reportlog":
                                        // reportlog likewise uses the text and type that
                                        // ReportLog(ReportLogArgs) produced on the off-thread
                                        // pass; if ExecuteTask was entered directly on the UI
                                        // thread, these hold whatever an earlier task stored.
                                        ReportLog( m_strTaskLogData, m_strTaskLogType );
                                        break;

                                    case "reportlogdirectory":
                                        ReportLogDirectory( new ReportLogDirectoryArgs( command.Arguments ) );
                                        break;

                                    case "reportprofiles":
                                        ReportProfiles( new ReportProfilesArgs( command.Arguments ) );
                                        break;

                                    case "reportprofilesdirectory":
                                        ReportProfilesDirectory( new ReportProfilesDirectoryArgs( command.Arguments ) );
                                        break;

                                    case "reportrange":
                                        ReportRange( new ReportRangeArgs( command.Arguments ) );
                                        break;

                                    case "reportsimulation":
                                        ReportSimulation( new ReportSimulationArgs( command.Arguments ) );
                                        break;

                                    case "reportsimulationinquiry":
                                        ReportSimulationInquiry( new ReportSimulationInquiryArgs( command.Arguments ) );
                                        break;

                                    case "reportsimulationmodels":
                                        ReportSimulationModels( new ReportSimulationModelsArgs( command.Arguments ) );
                                        break;

                                    case "reportsimulationflatbed":
                                        ReportSimulationFlatbed( new ReportSimulationFlatbedArgs( command.Arguments ) );
                                        break;

                                    case "reportstatus":
                                        status = new ReportStatusArgs( command.Arguments );
                                        break;

                                    case "reportstring":
                                        ReportString( new ReportStringArgs( command.Arguments ) );
                                        break;

                                    case "reportwindows":
                                        ReportWindows( new ReportWindowsArgs( command.Arguments ) );
                                        break;

                                    case "reportundefines":
                                        ReportUndefines( new ReportUndefinesArgs( command.Arguments ) );
                                        break;

                                    case "reportvalues":
                                        ReportValues( new ReportValuesArgs( command.Arguments ) );
                                        break;

                                    case "reportpreviousvalues":
                                        ReportPreviousValues( new ReportValuesArgs( command.Arguments ) );
                                        break;

                                    case "setcontext":
                                        SetContext( new SetContextArgs( command.Arguments ) );
                                        break;

                                    case "uicreate":
                                        UICreate( new UICreateArgs( command.Arguments ) );
                                        break;

                                    case "uidestroy":
                                        UIDestroy();
                                        break;

                                    case "uiexit":
                                        UIExit();
                                        break;

                                    // Unknown command names are only logged, so one unsupported
                                    // command does not stop the rest of the task.
                                    default:
                                        Log.WriteMessage( "Unexpected command: " + command.Name );
                                        break;
                                }
                            }
                            catch ( Exception ex )
                            {
                                Log.WriteMessage( "Error executing command: " + command.Name );
                                Log.WriteMessage( ex.Message );
                            }
                        }
                    }
                }
                UpdatingFromDriver = false;
                // The reply carries the deferred status, or null when the task had no reportstatus
                // command.
                if ( status == null )
                {
                    TaskComplete( a_task.ReplyId, null );
                }
                else
                {
                    TaskComplete( a_task.ReplyId, status.Status );
                }
                ResumeAllLayouts( this );
            }
        }

        /// <summary>
        /// Sets up the form as the application's single driver window and pre-registers the label
        /// and setting it always needs.
        /// </summary>
        public DriverFormMain()
        {
            // Logging is configured first so that everything after it, including constructor work
            // in derived classes, can log.
            InitLogging();

            DoubleBuffered = true;

            CenteringMode = DriverWindowCenteringMode.ApplicationScreen;
            MainDriverForm = this;
            DriverFormCurrent = this;
            DriverFormParent = this;
            // "mainform" is later requested through GetLabels in Run and UICreate; "language" is
            // registered in UICreate and handled in ReportValues.
            RegisteredLabels.Add( "mainform" );
            RegisteredSettings.Add( "language" );
        }

        /// <summary>
        /// Starts the form: either shows it standalone when no driver connection is required, or
        /// connects, stays hidden and sends the startup requests whose completion drives the rest.
        /// </summary>
        public void Run()
        {
            // Touch the handle so that the form and its controls get created.
            IntPtr dummy = Handle;

            // With RequiredDriverConnections left at its default None, the form runs without a
            // driver: logging goes to a fixed file, UIMode is "setup", and the form is shown at
            // once.
            if ( RequiredDriverConnections == DriverConnection.None)
            {
                // Development
                Log.Setup( @"c:\sdsd.xmllog", true, null, true, true );
                UIMode = "setup";
                ShowForm();
                return;
            }

            // A failed connection ends startup with an exception; nothing after this point runs.
            if ( ConnectToDriver( RequiredDriverConnections ) == false )
            {
                throw new Exception( "Unable to connect to driver, exiting..." );
            }

            // The form stays hidden until a uicreate command sets m_blDriverWantsUsShown and its
            // GetRegistered task completes.
            HideForm();

            // Task ids restart at 1 for this connection before the first request is sent.
            NextTaskId = 1;
            DiscoverDriverControls();
            AddMappedToRegistered();
            QuerySupport();
            GetValues( new ArrayList( new object[] { "language" } ) );
            // GetLabels returns the id of the label request; storing it in both fields makes its
            // completion trigger both the make-visible check and UIReady in TaskComplete.
            m_lTaskMakeVisible = m_lTaskUIReady = GetLabels( RegisteredLabels );
        }

        /// <summary>
        /// Detaches both worker handlers and requests cancellation before base disposal; any
        /// exception during this is swallowed so disposal always reaches base.Dispose.
        /// </summary>
        protected override void Dispose( Boolean a_blDisposing )
        {
            if ( a_blDisposing && m_backgroundworker != null )
            {
                try
                {
                    m_backgroundworker.DoWork -= new DoWorkEventHandler( DoWork );
                    m_backgroundworker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler( RunWorkerCompleted );
                    m_backgroundworker.CancelAsync();
                    m_backgroundworker = null;
                }
                catch
                {
                }
            }
            base.Dispose( a_blDisposing );
        }

        /// <summary>
        /// Read by Run to choose between the standalone path (None) and connecting to the driver
        /// with this value.
        /// </summary>
        protected DriverConnection RequiredDriverConnections
        {
            get
            {
                return m_driverconnectionRequired;
            }
            set
            {
                m_driverconnectionRequired = value;
            }
        }

        /// <summary>
        /// Id of the task whose completion may show the form; Task.INVALID_TASK_ID when nothing is
        /// pending.
        /// </summary>
        protected long MakeVisibleTask
        {
            get
            {
                return m_lTaskMakeVisible;
            }
            set
            {
                m_lTaskMakeVisible = value;
            }
        }

        /// <summary>
        /// Id of the task whose completion calls UIReady.
        /// </summary>
        protected long UiReady
        {
            get
            {
                return m_lTaskUIReady;
            }
            set
            {
                m_lTaskUIReady = value;
            }
        }

        /// <summary>
        /// Set to "setup" by the standalone path in Run, or to the mode that a uicreate command
        /// carries.
        /// </summary>
        protected string UIMode
        {
            get
            {
                return m_strUIMode;
            }
            set
            {
                m_strUIMode = value;
            }
        }

        /// <summary>
        /// Runs on the off-UI-thread pass; the image it stores reaches the UI thread through the
        /// locals captured in ExecuteTask.
        /// </summary>
        protected virtual void ReportImage( ReportImageArgs a_reportimageargs )
        {
            m_image = GetImageFromDriver( a_reportimageargs );
        }

        /// <summary>
        /// Fills m_strLogData from one of two sources: text transferred from the driver when
        /// TotalBytes is positive, otherwise the file named by LogFilename. A failed read is
        /// logged, and the result is never null.
        /// </summary>
        protected virtual void ReportLog( ReportLogArgs a_reportlogargs )
        {
            m_strLogData = null;
            m_strLogType = a_reportlogargs.LogType;
            if ( a_reportlogargs == null )
            {
                Log.WriteMessage( "Null argument: a_reportlogargs" );
                throw new ArgumentNullException();
            }
            // A TotalBytes of 0 or less means no text transfer is expected, so the file name is
            // tried instead.
            if ( a_reportlogargs.TotalBytes > 0 )
            {
                m_strLogData = GetTextFromDriver( a_reportlogargs.TotalBytes );
            }
            else
            {
                if ( a_reportlogargs.LogFilename != "" )
                {
                    try
                    {
                        // FileShare.ReadWrite lets the file be opened even while another handle
                        // has it open for writing.
                        using ( FileStream filestream = File.Open( a_reportlogargs.LogFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )
                        {
                            using ( StreamReader streamreader = new StreamReader( filestream ) )
                            {
                                m_strLogData = streamreader.ReadToEnd();
                            }
                        }
                    }
                    catch ( Exception ex )
                    {
                        Log.WriteMessage( "Error reading log: " + a_reportlogargs.LogFilename );
                        Log.WriteMessage( ex.Message );
                    }
                }
                else
                {
                    Log.WriteMessage( "No log data" );
                }
            }
            // Turns every failure or no-data case into an empty string, so the UI-side ReportLog
            // call gets "" instead of null.
            if ( m_strLogData == null )
            {
                m_strLogData = "";
            }
        }

        /// <summary>
        /// After the base handling, watches the "language" value: for example, with Language "en"
        /// and a reported "de", the labels are requested again and Language becomes "de". The first
        /// report, when Language is still null, only stores the value.
        /// </summary>
        protected override void ReportValues( ReportValuesArgs a_reportvaluesargs )
        {
            base.ReportValues( a_reportvaluesargs );
            foreach ( ValueItem valueitem in a_reportvaluesargs.ValueItems )
            {
                switch ( valueitem.ID )
                {
                    case "language":
                        if ( Language != null && Language != valueitem.Value )
                        {
                            GetLabels( RegisteredLabels );
                        }
                        Language = valueitem.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Extends base completion handling with the two startup hooks: showing the form when the
        /// make-visible task finishes, and calling UIReady when the UI-ready task finishes.
        /// </summary>
        protected override void TaskComplete(long a_lTaskId, String a_strStatus)
        {
            base.TaskComplete( a_lTaskId, a_strStatus );
            if ( a_lTaskId == m_lTaskMakeVisible )
            {
                // The form is shown only if a uicreate has asked for it and no uidestroy has
                // cleared the request since.
                if ( m_blDriverWantsUsShown )
                {
                    ShowForm();
                    UIVisible();
                }
                // The make-visible id is cleared after one match, so later completions of other
                // tasks cannot show the form again.
                m_lTaskMakeVisible = Task.INVALID_TASK_ID;
            }
            // m_lTaskUIReady is never cleared here, so UIReady runs whenever a completing task
            // carries that id.
            if ( a_lTaskId == m_lTaskUIReady )
            {
                UIReady();
            }
        }

        /// <summary>
        /// Handles the driver's request to build the UI: stores modality and mode, then sends the
        /// label, version, support and registration requests.
        /// </summary>
        protected virtual void UICreate( UICreateArgs a_uicreateargs )
        {
            if ( a_uicreateargs == null )
            {
                Log.WriteMessage( "Null argument: a_uicreateargs" );
                throw new ArgumentNullException();
            }
            // Called on a non-UI thread, it only logs and changes nothing; the form is not shown
            // for that request.
            if ( InvokeRequired )
            {
                Log.WriteMessage( "Updating UI (" + Name + ") from non-UI thread (" + Thread.CurrentThread.Name + ")" );
            }
            else
            {
                m_blModal = a_uicreateargs.Modal;
                UIMode = a_uicreateargs.UIMode;
                GetLabels( new ArrayList( new object[] { "mainform" } ) );
                GetAllVersions();
                QuerySupport();
                Register( RegisteredSettings );
                // The GetRegistered task id becomes the make-visible task, so the form appears
                // only once that request has completed and TaskComplete sees the flag set on the
                // next line.
                m_lTaskMakeVisible = GetRegistered();
                m_blDriverWantsUsShown = true;
            }
        }

        /// <summary>
        /// Clearing the flag first means a make-visible task that completes later will not show the
        /// form again.
        /// </summary>
        protected virtual void UIDestroy()
        {
            m_blDriverWantsUsShown = false;
            HideForm();
        }

        /// <summary>
        /// Starts a watchdog after Application.Exit. If the process is still running 5 seconds
        /// later, the worker ends it with exit code -33.
        /// </summary>
        protected virtual void UIExit()
        {
            DisconnectFromDriver();
            Close();
            Application.Exit();
            // Begin a kamikaze background operation that will force this app
            // to shutdown if the cleanup hasn't shutdown properly in 5 seconds
            m_backgroundworker = new BackgroundWorker();
            m_backgroundworker.DoWork += new DoWorkEventHandler( DoWork );
            m_backgroundworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler( RunWorkerCompleted );
            // The worker's DoWork runs on a separate thread, so the timeout keeps running after
            // the message loop has been asked to exit.
            m_backgroundworker.RunWorkerAsync();
        }

        /// <summary>
        /// Overridable so derived forms can change how the window is hidden for uidestroy and
        /// during startup.
        /// </summary>
        protected virtual void HideForm()
        {
            Hide();
        }

        /// <summary>
        /// Uses the modality stored by the last uicreate; it is false until then.
        /// </summary>
        protected virtual void ShowForm()
        {
            ShowMainForm( m_blModal );
        }

        private delegate void ExecuteTaskDelegate( Task a_task );

        /// <summary>
        /// Configures Log only from UI_* environment variables, and only when
        /// KDS_OSSERVICESARGUMENTS is unset or empty and UI_LOGPATH is set. Otherwise it returns
        /// without calling Log.Setup.
        /// </summary>
        private void InitLogging()
        {
            String logFileName = null;
            String logFilter = null;
            Boolean blFlush = true;
            Boolean blOverwrite = false;
            Boolean blDebug = false;

            // Inside a designer host the form is only being designed, so logging is not
            // configured.
            if ( this.GetService( typeof( System.ComponentModel.Design.IDesignerHost ) ) != null )
            {
                return;
            }

            ArrayList filters = new ArrayList();
            string osServicesArgs = (string)System.Environment.GetEnvironmentVariable("KDS_OSSERVICESARGUMENTS");
            if (string.IsNullOrEmpty(osServicesArgs))
            {
                logFileName = System.Environment.GetEnvironmentVariable("UI_LOGPATH");
                if (logFileName == null)
                {
                    return;
                }
                else
                {
                    // The file name is appended without a separator, so UI_LOGPATH needs a
                    // trailing one: for example "logs\" gives "logs\twaingui.log".
                    logFileName = logFileName + "twaingui.log";
                    string logOverwrite = System.Environment.GetEnvironmentVariable("UI_LOGOVERWRITE");
                    // Only "1" turns on overwriting; an unset variable or any other value keeps
                    // appending.
                    switch (logOverwrite)
                    {
                        case null:
                            blOverwrite = false;
                            break;
                        case "0":
                            blOverwrite = false;
                            break;
                        case "1":
                            blOverwrite = true;
                            break;
                        default:
                            blOverwrite = false;
                            break;
                    }

                    logFilter = System.Environment.GetEnvironmentVariable("UI_LOGFILTER");
                    if (logFilter != null && logFilter != String.Empty)
                    {
                        // Filters are space-separated tokens: "tasks" (in any letter case) expands
                        // to three task-dispatch names, and every other token is added as written.
                        // For example, "Tasks Foo" yields four filter entries.
                        string[] split = logFilter.Split(new Char[] { ' ' });
                        if (split != null)
                        {
                            foreach (String s in split)
                            {
                                switch (s.ToLowerInvariant())
                                {
                                    case "tasks":
                                        filters.Add("Velneto.LorsaTix.OS.XmlTaskInterface");
                                        filters.Add("Velneto.LorsaTix.UI.DriverForms.TaskInDispatcher");
                                        filters.Add("Velneto.LorsaTix.UI.DriverForms.TaskOutDispatcher");
                                        break;

                                    default:
                                        filters.Add(s);
                                        break;
                                }
                            }
                        }
                    }

                    string logDebug = System.Environment.GetEnvironmentVariable("UI_LOGDEBUG");
                    // Only "1" enables debug messages; any other value leaves the default false.
                    switch (logDebug)
                    {
                        case null:
                            blDebug = false;
                            break;
                        case "0":
                            blDebug = false;
                            break;
                        case "1":
                            blDebug = true;
                            break;
                    }

                    string logFlush = System.Environment.GetEnvironmentVariable("UI_LOGFLUSH");
                    // Flushing stays on for unset, "0" or "1", and only "2" turns it off; other
                    // values keep the default true.
                    switch (logFlush)
                    {
                        case null:
                            blFlush = true;
                            break;
                        case "0":
                            blFlush = true;
                            break;
                        case "1":
                            blFlush = true;
                            break;
                        case "2":
                            blFlush = false;
                            break;
                    }

                    Log.Setup(logFileName, blOverwrite, filters, blDebug, blFlush);
                    // Written after Setup, so it only appears when debug logging is enabled.
                    Log.WriteDebugMessage("\nLogging Environment Variables: \n\tPath: " + logFileName + "\n\tOverwrite: " + blOverwrite + "\n\tFilters: " + logFilter + "\n\tDebug: " + blDebug + "\n\tFlush: " + blFlush + "\n");
                }
            }
        }

        /// <summary>
        /// Watchdog body started by UIExit: waits 5 seconds and then ends the process. If the
        /// process exits normally first, this thread never reaches Environment.Exit.
        /// </summary>
        private void DoWork( Object a_objectSender, DoWorkEventArgs a_doworkeventargs )
        {
            BackgroundWorker backgroundworkerSender = a_objectSender as BackgroundWorker;
            // A sender that is not a BackgroundWorker makes the result -1 without waiting;
            // RunWorkerCompleted then treats any nonzero result as a failed shutdown.
            if ( backgroundworkerSender == null )
            {
                a_doworkeventargs.Result = -1;
                return;
            }

            a_doworkeventargs.Result = 0;

            // Give the GUI 5 seconds to shutdown... if it hasn't, force it!
            Thread.Sleep( 5000 );
            a_doworkeventargs.Result = 1;
            Log.WriteMessage( "VERY BAD: APP DIDN'T CLOSE, SO FORCE IT!!!" );
            Environment.Exit( -33 );
        }

        /// <summary>
        /// Ends the process with -33 when the worker finished with a nonzero result, such as the -1
        /// set for an unexpected sender. A cancelled or missing result is ignored.
        /// </summary>
        private void RunWorkerCompleted( Object a_objectSender, RunWorkerCompletedEventArgs a_runworkercompletedeventargs )
        {
            if ( a_runworkercompletedeventargs == null || a_runworkercompletedeventargs.Cancelled )
            {
                return;
            }

            if ( (Int32)a_runworkercompletedeventargs.Result != 0 )
            {
                Log.WriteMessage( "VERY BAD: APP DIDN'T CLOSE, SO FORCE IT!!!" );
                Environment.Exit( -33 );
            }
        }

        /// <summary>
        /// Default None makes Run take the standalone path unless a derived form sets
        /// RequiredDriverConnections before calling Run.
        /// </summary>
        private DriverConnection m_driverconnectionRequired = DriverConnection.None;
        private Boolean m_blModal = false;
        private String m_strUIMode = null;
        private Boolean m_blDriverWantsUsShown = false;
        /// <summary>
        /// Written by ReportLog and ReportImage on the thread that calls ExecuteTask; the UI thread
        /// reads only the copies in the next three fields.
        /// </summary>
        private String m_strLogData;
        private String m_strLogType;
        private Image m_image;
        /// <summary>
        /// Set only inside the delegate that ExecuteTask queues to the UI thread, and read by the
        /// reportlog and reportimage cases there.
        /// </summary>
        private String m_strTaskLogData;
        private String m_strTaskLogType;
        private Image m_imageTask;
        /// <summary>
        /// Both ids start invalid, so no completion triggers showing or UIReady until Run or
        /// UICreate stores a real task id.
        /// </summary>
        private long m_lTaskMakeVisible = Task.INVALID_TASK_ID;
        private long m_lTaskUIReady = Task.INVALID_TASK_ID;
        private BackgroundWorker m_backgroundworker = null;
    }
}
