namespace StereoAnaglyphWrapper {
    using System;
    
    
    public class StereoAnaglyphCreator {
        
        private static int DATE_TIME_ORIGINAL_EXIF = 36867;
        
        private unsafe static int AbsoluteTimeDifference(tm* tm1, tm* tm2) {
            return Math.Abs((int)(Module1._mktime64(tm1) - Module1._mktime64(tm2)));
        }
    }
}
