/*
 * Runs a two-stage 3D picture job inside a dialog. When shown, it searches for image pairs on one
 * background worker and reports how many were found; OK then creates the 3D pictures on a second
 * worker and closes the form. Both workers call a printing service taken from the service locator:
 * its percentage event drives the progress label, and its CancelCurrentOperation flag is the
 * shared stop signal, set by cancelling and cleared when a cancelled worker completes.
 * m_CurrentStatus chooses both the visible controls and what Cancel does, and closing pumps
 * messages until both workers are idle.
 */
using System;
using System.Windows.Forms;
using CommonControls.Forms;
using System.ComponentModel;
using System.Drawing;
using ThreeDPrinting;
using Inkjet.Core.Media._3DPrinting;
using Inkjet.Utilities;
using Inkjet.Core;
using Inkjet._3DPrinting.Models;

namespace Inkjet._3DPrinting
{
    [DesignerCategory("form")]
    public partial class Processing3DImageScreen : BlackFadeForm
    {
        #region Fields
        /// <summary>
        /// Only used by the more-info link, which runs its OpenMoreInfoURLCommand.
        /// </summary>
        private Process3DImageModel m_Process3DImageModel;
        /// <summary>
        /// Reset to false in OnShown and set to true only when the create worker finishes with
        /// neither a cancel nor an error; OnClosing skips all cancel handling once it is true.
        /// </summary>
        private bool m_CreatingImagesSuccess;
        private StereoAnaglyph m_StereoAnaglyph;
        private I3DPrintingService m_3DPrintingService; 

        /// <summary>
        /// Each worker is rebuilt on every start and set to null when detached, so code that
        /// touches them checks for null first.
        /// </summary>
        private Inkjet.Utilities.BackgroundWorker m_Get3DImagePairsWorker;
        private Inkjet.Utilities.BackgroundWorker m_Create3DImageWorker;

        /// <summary>
        /// Moves GettingImagePairs → ImagePairsResults → Creating3DImages; SetUI and
        /// CancelOperations both branch on it, so it must change before either one runs.
        /// </summary>
        private ProcessingStatus m_CurrentStatus;
        /// <summary>
        /// Written by UpdateProcessingUIAfterGetImagePairs with one of three outcomes: all pairs,
        /// some pairs, or none.
        /// </summary>
        private ImagePairsStatus m_ImagePairsStatus;

        private Point m_PairsCount;         //x:pairs , y: pictures not found

        /// <summary>
        /// Taken on the UI thread around state changes; a C# lock can be re-entered by the thread
        /// that holds it, so handlers run by DoEvents while a UI method holds it do not block.
        /// </summary>
        private readonly object m_ObjectLock;
        #endregion Fields

        #region Constructor
        public Processing3DImageScreen()
        {
            // Created before anything else because the other members use it from
            // InitializeComponent onward.
            m_ObjectLock = new object();

            InitializeComponent();
            m_StereoAnaglyph = new StereoAnaglyph(5,
                                                    45);

            // Subscribes to progress before the model is built; a null service leaves the form
            // without progress, and both workers then return at once.
            Initial3DPrintingService();
            m_Process3DImageModel = new Process3DImageModel();
            this.Text = Inkjet._3DPrinting.Properties.Resources.ProductName;
            this.Icon = CommonControls.Properties.Resources.AiO;
        } 
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Read after the dialog closes to tell a finished creation apart from a cancel, an error
        /// or a no-pairs exit.
        /// </summary>
        public bool CreatingImagesSuccess
        { get { return m_CreatingImagesSuccess; } }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Removing the handler before adding it keeps this form subscribed at most once, since
        /// removing a delegate that was never added does nothing; any exception from the
        /// subscription is ignored.
        /// </summary>
        private void Initial3DPrintingService()
        {
            m_3DPrintingService = ServiceLocator
                                            .Current
                                            .GetService<I3DPrintingService>();

            if (m_3DPrintingService != null)
            {
                try
                {
                    m_3DPrintingService.ProcessingPercentageChagned -= new EventHandler(m_3DPrintingService_ProcessingPercentageChagned);
                    m_3DPrintingService.ProcessingPercentageChagned+=new EventHandler(m_3DPrintingService_ProcessingPercentageChagned);
                }
                catch (Exception)
                {
                }
            }
            
        }

        //UI thread         
        void m_3DPrintingService_ProcessingPercentageChagned(object sender, EventArgs e)
        {
            //from UI
            if (this.InvokeRequired)
            {
               
                // Progress can be raised from a worker thread, so the call is re-posted to the
                // form's thread and handled there by this same method.
                this.BeginInvoke((MethodInvoker)delegate
                {
                    m_3DPrintingService_ProcessingPercentageChagned(sender, e);
                });
                return;
            }

            // from background thread also
            lock (m_ObjectLock)
            {
                // The service can be null here, because Initial3DPrintingService subscribes only
                // when the locator returns one.
                if (m_3DPrintingService != null)
                {
                    // The percentage is cast to int before formatting, so a fractional value such
                    // as 42.9 would show as 42.
                    m_ProcessingProgressLabel.Text = string.Format(Inkjet._3DPrinting.Properties.Resources.ProcessingPercentage, 
                                                        (int)m_3DPrintingService.ProcessingPercentage);

                }
            }
        }

        //UI thread
        private void SetUI()
        {
            // Only the layout for the current stage is set; controls the stage leaves alone keep
            // their earlier state, for example the Cancel button stays visible during
            // Creating3DImages.
            switch (m_CurrentStatus)
            {
                case ProcessingStatus.GettingImagePairs:
                    m_CreatingPairsAnd3DPictureLabel.Visible = true;
                    m_ProcessingProgressLabel.Visible = true;
                    m_WaitingPicture.Visible = true;

                    m_CreatingPairsAnd3DPictureLabel.Text = Inkjet._3DPrinting.Properties.Resources.CreatingPairs;
                    m_XPairsFoundLabel.Visible = false;
                    m_OKButton.Visible = false;
                    m_CancelButton.Visible = true;
                    m_MoreInfoLabel.Visible = false;
                    m_ClickHereLabel.Visible = false;
                    m_CancelLabel.Visible = false;
                    break;

                // OK, Cancel and their text are left to UpdateProcessingUIAfterGetImagePairs,
                // which calls this first and then sets them from the pair counts.
                case ProcessingStatus.ImagePairsResults:
                    m_CreatingPairsAnd3DPictureLabel.Visible = false;
                    m_ProcessingProgressLabel.Visible = false;
                    m_WaitingPicture.Visible = false;
                    m_XPairsFoundLabel.Visible = true;
                    m_MoreInfoLabel.Visible = true;
                    m_ClickHereLabel.Visible = true;
                    m_CancelLabel.Visible = false;
                    break;
                // The more-info link is hidden again, and the OK button with it, so only Cancel
                // remains usable while pictures are made.
                case ProcessingStatus.Creating3DImages:
                    m_WaitingPicture.Visible = true;
                    m_ProcessingProgressLabel.Visible = true;
                    m_XPairsFoundLabel.Visible = false;
                    m_CreatingPairsAnd3DPictureLabel.Visible = true;
                    m_CreatingPairsAnd3DPictureLabel.Text = Inkjet._3DPrinting.Properties.Resources.Creating3DPicture;

                    m_MoreInfoLabel.Visible = false;
                    m_ClickHereLabel.Visible = false;
                    m_OKButton.Visible = false;
                    m_CancelLabel.Visible = false;
                    break;
                default:
                    break;
            }
        }
        

        /// <summary>
        /// The worker starts before the status changes, and the completion handler runs after this
        /// click returns; setting Creating3DImages is what routes a later Cancel to the create
        /// worker.
        /// </summary>
        private void m_OKButton_Click(object sender, EventArgs e)
        {
            //call a new page, show progress
            Create3DImages();
            m_CurrentStatus = ProcessingStatus.Creating3DImages;
            SetUI();
            Refresh();
        }

        private void m_CancelButton_Click(object sender, EventArgs e)
        {
            CancelOperations();
        }

        //App thread
        private void CancelOperations()
        {
            // The check runs only when the service is null or its flag is not already true, so a
            // second Cancel, or the call made from OnClosing, does nothing while a cancel is in
            // progress. The label and button changes happen before the wait, so the user sees the
            // cancel at once.
            lock (m_ObjectLock)
            {
                //cancel only once
              
                if (m_3DPrintingService == null || m_3DPrintingService.CancelCurrentOperation != true)
                {
                    m_CancelLabel.Visible = true;
                    m_CreatingPairsAnd3DPictureLabel.Visible = false;
                    m_CancelButton.Enabled = false;

                    // Sets the service flag because a request to the worker alone cannot stop
                    // GetImagePairs; the loop then pumps messages until the worker is idle, which
                    // lets its completion handler clear the flag before Close.
                    if (m_CurrentStatus == ProcessingStatus.GettingImagePairs)
                    {
                        m_Get3DImagePairsWorker.CancelAsync();
                        if (m_3DPrintingService != null)
                        {
                            m_3DPrintingService.CancelCurrentOperation = true;
                        }

                        while (m_Get3DImagePairsWorker != null && m_Get3DImagePairsWorker.IsBusy)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }

                        Close();
                    }
                    else if (m_CurrentStatus == ProcessingStatus.ImagePairsResults)
                    {
                        // The results stage has no work running, so Cancel, or the OK-labelled
                        // button when nothing was found, just closes the form.
                        Close();
                    }
                    else if (m_CurrentStatus == ProcessingStatus.Creating3DImages)
                    {
                        // Same stop, wait and close sequence as the pair search, applied to the
                        // creation worker.
                        m_Create3DImageWorker.CancelAsync();
                        if (m_3DPrintingService != null)
                        {
                            m_3DPrintingService.CancelCurrentOperation = true;
                        }
                        while (m_Create3DImageWorker != null && m_Create3DImageWorker.IsBusy)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }

                        Close();
                    }

                }
            }
        }


        private void m_ClickHereLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (m_Process3DImageModel != null)
            {
                // The command is run with a null parameter.
                m_Process3DImageModel.OpenMoreInfoURLCommand.Execute(null);
            }
        }
        #endregion Methods

        #region Threading
        /// <summary>
        /// Any earlier worker is asked to cancel and detached; a fresh one with new handlers is
        /// then started, so completions from an old worker no longer reach this form.
        /// </summary>
        private void Get3DImagePairs()
        {
            lock (m_ObjectLock)
            {
                if (m_Get3DImagePairsWorker != null)
                {
                    m_Get3DImagePairsWorker.CancelAsync();
                    UninitializeGet3DImagePairsWorker();
                }

                // Always true after the detach above, which sets the field to null.
                if (m_Get3DImagePairsWorker == null)
                {
                    InitializeGet3DImagePairsWorker();
                }

                m_Get3DImagePairsWorker.RunWorkerAsync(null);
            }
        }

        //ref http://msdn.microsoft.com/en-us/library/ms950421.aspx
        private void InitializeGet3DImagePairsWorker()
        {
            // The null check lets this method be called on an existing worker, but handlers are
            // added on every call, so calling it twice on one worker would subscribe each of them
            // twice.
            if (m_Get3DImagePairsWorker == null)
            {
                m_Get3DImagePairsWorker = new Inkjet.Utilities.BackgroundWorker();
            }
            m_Get3DImagePairsWorker.WorkerReportsProgress = true;
            m_Get3DImagePairsWorker.WorkerSupportsCancellation = true;
            m_Get3DImagePairsWorker.DoWork += new DoWorkEventHandler(m_Get3DImagePairsWorker_DoWork);
            m_Get3DImagePairsWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_Get3DImagePairsWorker_RunWorkerCompleted);

        }

        /// <summary>
        /// Handlers are removed before the field is cleared; the worker object itself is not
        /// stopped here.
        /// </summary>
        private void UninitializeGet3DImagePairsWorker()
        {
            if (m_Get3DImagePairsWorker == null) return;

            m_Get3DImagePairsWorker.DoWork -= new DoWorkEventHandler(m_Get3DImagePairsWorker_DoWork);
            m_Get3DImagePairsWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(m_Get3DImagePairsWorker_RunWorkerCompleted);
            m_Get3DImagePairsWorker = null;
        }
        
        //Not GUI thread
        private void m_Get3DImagePairsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs off the UI thread; it reads no controls and passes its result to the UI only
            // through m_PairsCount.
            if (m_3DPrintingService == null) return;

            int xPairsFound = 0;
            int yPicturesNotFound = 0;

            // The counts come back through the ref arguments; if the service was cancelled, the
            // cancel flag is checked after the call returns and the counts are thrown away.
            m_3DPrintingService.GetImagePairs(ref xPairsFound,
                                              ref yPicturesNotFound);

            if (m_3DPrintingService.CancelCurrentOperation)
            {
                e.Cancel = true;
                return;
            }

            // For example, 3 pairs with 2 pictures that had no partner are stored as X = 3, Y = 2.
            m_PairsCount = new Point(xPairsFound, yPicturesNotFound);
        }

        //GUI thread
        private void m_Get3DImagePairsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled run clears the service flag so later operations are not stopped at once,
            // and leaves the UI to CancelOperations, which closes the form.
            if (e.Cancelled)
            {
                if (m_3DPrintingService != null)
                {
                    m_3DPrintingService.CancelCurrentOperation = false;
                }

                return;
            }


            // Reads the counts the worker wrote; this handler runs only after DoWork has returned.
            lock (m_ObjectLock)
            {
                //Update UI 
                UpdateProcessingUIAfterGetImagePairs(m_PairsCount.X, m_PairsCount.Y);
            }
        }

        /// <summary>
        /// With X = 3, Y = 0 the count is shown and OK is offered; with X = 3, Y = 2 OK is offered
        /// and the more-info link that SetUI showed stays visible; with X = 0 OK is hidden and
        /// Cancel is relabelled to act as the way out.
        /// </summary>
        private void UpdateProcessingUIAfterGetImagePairs(int xPairsFound, int yPicturesNotFound)
        {
            m_CurrentStatus = ProcessingStatus.ImagePairsResults;
            SetUI();

            if (xPairsFound > 0)
            {
                if (yPicturesNotFound == 0)
                {
                    m_XPairsFoundLabel.Text = string.Format(Inkjet._3DPrinting.Properties.Resources.FoundPairsNumber,
                                                        xPairsFound);
                    m_OKButton.Visible = true;
                    m_CancelButton.Visible = true;
                    m_OKButton.Select();
                    m_CancelButton.Text = Inkjet._3DPrinting.Properties.Resources.CancelText;
                    m_ImagePairsStatus = ImagePairsStatus.AllPairs;
                    m_MoreInfoLabel.Visible = false;
                    m_ClickHereLabel.Visible = false;
                }
                else
                {
                    m_XPairsFoundLabel.Text = string.Format(Inkjet._3DPrinting.Properties.Resources.NumberofPairsAndNoPairs,  
                                                            xPairsFound);
                    m_OKButton.Visible = true;
                    m_CancelButton.Visible = true;
                    m_OKButton.Select();
                    m_CancelButton.Text = Inkjet._3DPrinting.Properties.Resources.CancelText;
                    m_ImagePairsStatus = ImagePairsStatus.SomePairs;
                }
            }
            else
            {
                m_XPairsFoundLabel.Text = Inkjet._3DPrinting.Properties.Resources.NoPairsFound;
                m_OKButton.Visible = false;
                m_CancelButton.Visible = true;
                // Clicking this relabelled button still runs CancelOperations, which closes the
                // form because the status is ImagePairsResults.
                m_CancelButton.Text = Inkjet._3DPrinting.Properties.Resources.OKText;
                m_ImagePairsStatus = ImagePairsStatus.NoPairs;
            }
        }

        /// <summary>
        /// Follows the same cancel, detach and rebuild sequence as Get3DImagePairs, applied to the
        /// creation worker.
        /// </summary>
        private void Create3DImages()
        {
            lock (m_ObjectLock)
            {
                if (m_Create3DImageWorker != null)
                {
                    m_Create3DImageWorker.CancelAsync();
                    UninitializeCreate3DImageWorker();
                }

                if (m_Create3DImageWorker == null)
                {
                    InitializeCreate3DImageWorker();
                }

                m_Create3DImageWorker.RunWorkerAsync(null);
            }
        }

        //ref http://msdn.microsoft.com/en-us/library/ms950421.aspx
        private void InitializeCreate3DImageWorker()
        {
            if (m_Create3DImageWorker == null)
            {
                m_Create3DImageWorker = new Inkjet.Utilities.BackgroundWorker();
            }
            m_Create3DImageWorker.WorkerReportsProgress = true;
            m_Create3DImageWorker.WorkerSupportsCancellation = true;
            m_Create3DImageWorker.DoWork += new DoWorkEventHandler(m_Create3DImageWorker_DoWork);
            m_Create3DImageWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_Create3DImageWorker_RunWorkerCompleted);

        }

        private void UninitializeCreate3DImageWorker()
        {
            if (m_Create3DImageWorker == null) return;

            m_Create3DImageWorker.DoWork -= new DoWorkEventHandler(m_Create3DImageWorker_DoWork);
            m_Create3DImageWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(m_Create3DImageWorker_RunWorkerCompleted);
            m_Create3DImageWorker = null;
        }

        //Not GUI thread
        private void m_Create3DImageWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Returning early without setting e.Cancel counts as success, so a null service leads
            // the completion handler to mark success and close.
            if (m_3DPrintingService == null) return;

            m_3DPrintingService.Creating3DImages();

            // Cancellation is detected only through the service flag after Creating3DImages
            // returns.
            if (m_3DPrintingService.CancelCurrentOperation)
            {
                e.Cancel = true;
            }
        }

        //GUI thread
        private void m_Create3DImageWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The flag is cleared here because CancelOperations is pumping messages and will close
            // the form itself.
            if (e.Cancelled)
            {
                if (m_3DPrintingService != null)
                {
                    m_3DPrintingService.CancelCurrentOperation = false;
                }

                return;
            }

            // An exception from the service closes the form with CreatingImagesSuccess still
            // false.
            if (e.Error != null)
            {
                Close();
                return;
            }

            lock (m_ObjectLock)
            {
                // Set before Close so OnClosing sees it and returns without cancelling or waiting.
                m_CreatingImagesSuccess = true;

                Close();
            }
        }

        #endregion Threading


        #region Overrides
        /// <summary>
        /// Refresh paints the form before the search starts; status and success flag are reset
        /// under the lock before the first worker runs.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Refresh();

            lock (m_ObjectLock)
            {
                m_CurrentStatus = ProcessingStatus.GettingImagePairs;
                SetUI();

                m_CreatingImagesSuccess = false;

                Get3DImagePairs();
            }
        }

        /// <summary>
        /// Runs on every close path, including the Close calls made from CancelOperations and the
        /// completion handlers. The progress handler is removed first, so no further percentage
        /// updates reach this form.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // The service is shared: a closed screen left subscribed breaks the next screen's search.
            if (m_3DPrintingService != null) m_3DPrintingService.ProcessingPercentageChagned -= new EventHandler(m_3DPrintingService_ProcessingPercentageChagned);
            //close when create 3d img success
            if (m_CreatingImagesSuccess)
            {
                return;
            }

            //Cancel current operation and wait for current operation be cancelled
            if (((m_Create3DImageWorker != null && m_Create3DImageWorker.IsBusy)
                || (m_Get3DImagePairsWorker != null && m_Get3DImagePairsWorker.IsBusy))
                && (m_3DPrintingService != null && m_3DPrintingService.CancelCurrentOperation != true))
            {
                // Only starts a cancel when a worker is busy and the service flag is not already
                // set; when the service is null this is skipped, and the wait below still runs.
                CancelOperations();
            }

            // Blocks the close by pumping messages until both workers are idle, so their
            // completion handlers run before the form goes away.
            while ((m_Create3DImageWorker != null && m_Create3DImageWorker.IsBusy)
                    || (m_Get3DImagePairsWorker != null && m_Get3DImagePairsWorker.IsBusy))
            {
                System.Windows.Forms.Application.DoEvents();
            }
        }

        #endregion Overrides

        #region Disposable
        /// <summary>
        /// The progress handler is also removed here, which covers a form disposed without being
        /// closed; removing an absent handler has no effect.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && m_3DPrintingService != null)
            {
                m_3DPrintingService.ProcessingPercentageChagned -= new EventHandler(m_3DPrintingService_ProcessingPercentageChagned);
            }
            base.Dispose(disposing);
        } 
        #endregion Disposable
    }
}
