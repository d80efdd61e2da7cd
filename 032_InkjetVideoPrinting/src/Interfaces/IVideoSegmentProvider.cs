/*
 * Produces a list of VideoSegment entries analysed from a given Video.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Inkjet.Core.Media; //For Video
using Inkjet.Core.Media.VideoOperation; // For VideoSegments

namespace Inkjet.VideoPrinting.Interfaces
{
    public interface IVideoSegmentProvider
    {        
        List<VideoSegment> AnalysisVideoSegment(Video video);
    }
}
