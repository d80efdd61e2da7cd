using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Media.VideoOperation;
using Inkjet.Core.Packages;
using Inkjet.Core.Workflow;
using Inkjet.VideoPrinting.VideoPlayback;

namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// This class define the way of load and unload the VideoPrinting Package.
    /// </summary>
    [Package(LoadingMode = LoadOption.OnDemand, Name = "VideoPrintingPackage", BelongToCategories = new Categories[] { Categories.Printing })]
    public class VideoPrintingPackage : IPackage {

        /// <summary>
        /// Store PlaybackPresenter instance.
        /// </summary>
        private PlaybackPresenter m_playbackPresenter;
        private PlaybackWorkspace m_playbackWorkSpace;

        /// <summary>
        /// Provides methods for registering and dependency resolving for various types.
        /// </summary>
        /// <param name="container">The owner container of this package.</param>
        public void SetUp(IAiOContainer container) {
            // The workspace is created even when container is null; registration then returns
            // early.
            m_playbackWorkSpace = new PlaybackWorkspace();

            // Register the VedioPlaybackWorkspace
            if (container != null) {
                container.Register<PlaybackWorkspace>(m_playbackWorkSpace);
            }

            // Without a container nothing is registered and the method returns.
            if (container == null)
                return;

            // register the playback presenter to the architecture.
            container.Register<IWorkflowPageContent, PlaybackPresenter>("VideoPrintingPageContain");

            //Regist Media Playback to the archtechture.
            container.Register<IPlaybackService>(PlaybackService.Instance);
        }

        // m_playbackPresenter is never assigned in this class, so these accessors throw unless it
        // is set some other way.
        public Core.Media.Video InputVideo {
            get {
                return m_playbackPresenter.InputVideo;
            }
            set {
                m_playbackPresenter.InputVideo = value;
            }
        }

        public PlaybackViewModel VideoModel { get { return m_playbackPresenter.VideoModel;} } 
    }
}
