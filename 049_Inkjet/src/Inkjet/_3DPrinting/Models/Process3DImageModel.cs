using Inkjet.Core;
using Inkjet.Utilities;
using Inkjet.Configuration;
using System;
using Inkjet.Diagnostics.Logging;
using CommonControls.Forms;
using Inkjet._3DPrinting.Properties;


namespace Inkjet._3DPrinting.Models
{
    /// <summary>
    /// View model for the 3D image processing view. It holds pair counts and the commands bound to
    /// the view.
    /// </summary>
    internal class Process3DImageModel : ObservableObject
    {
        private int m_NumberOfPairsImages = 0;

        private int m_NumberOfNoPairsImages = 0;

        public Process3DImageModel()
            : base()
        {
            this.Initial();
        }

        /// <summary>
        /// Each set raises PropertyChanged, even when the value has not changed.
        /// </summary>
        public int NumberOfPairsImages
        {
            get
            {
                return m_NumberOfPairsImages;
            }
            set
            {
                m_NumberOfPairsImages = value;
                RaisePropertyChanged("NumberOfPairsImages");
            }
        }

        public int NumberOfNoPairsImages
        {
            get
            {
                return m_NumberOfNoPairsImages;
            }
            set
            {
                m_NumberOfNoPairsImages = value;
                RaisePropertyChanged("NumberOfNoPairsImages");
            }
        }

        #region Command association

        #region Query binding command
        public DelegateCommand<object> FindPairsCommand { get; set; }

        public DelegateCommand<object> CreatePicturesCommand { get; set; }

        public DelegateCommand<object> OpenMoreInfoURLCommand { get; set; }

        #endregion Query binding command
        #endregion

        #region Command binding implementation
        /// <summary>
        /// Wires the commands to their Do and CanDo methods. Called from the constructor, so the
        /// commands are never null after construction.
        /// </summary>
        private void Initial()
        {
            this.FindPairsCommand = new DelegateCommand<object>(p => this.DoFindPairs(p), p => this.CanDoFindPairs(p));
            this.CreatePicturesCommand = new DelegateCommand<object>(p => this.DoCreatePictures(p), p => this.CanDoCreatePictures(p));
            this.OpenMoreInfoURLCommand = new DelegateCommand<object>(p => this.DoOpenMoreInfoURL(p), p => this.CanDoOpenMoreInfoURL(p));
        }

        /// <summary>
        /// Execute the Find pairs command.
        /// </summary>
        public void DoFindPairs(object param)
        {
        }

        /// <summary>
        /// Check the Find pairs command parameter
        /// </summary>
        /// <returns> If true enabled command else disabled command</returns>
        public bool CanDoFindPairs(object param)
        {
            // Always enabled.
            return true;
        }

        /// <summary>
        /// Execute the Create pictures command.
        /// </summary>
        public void DoCreatePictures(object param)
        {
        }

        /// <summary>
        /// Check the Create pictures command parameter
        /// </summary>
        /// <returns> If true enabled command else disabled command</returns>
        public bool CanDoCreatePictures(object param)
        {
            // Always enabled.
            return true;
        }

        /// <summary>
        /// Execute the more info command.
        /// </summary>
        public void DoOpenMoreInfoURL(object param)
        {
            // Same URL and error handling as the after-install tutorial link. Failures show a
            // message instead of being thrown.
            try
            {
                WebUtility.OpenURL(ProductConfigService.Instance.GetStringValue("ThreeDPrintingUrl", string.Empty));
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
                MessageForm.Show(Resources.NoDefaultBrowser, Resources.ProductName);
            }
        }

        /// <summary>
        /// Check the more info command parameter
        /// </summary>
        /// <returns> If true enabled command else disabled command</returns>
        public bool CanDoOpenMoreInfoURL(object param)
        {
            // Always enabled.
            return true;
        }
        #endregion
    }
}
