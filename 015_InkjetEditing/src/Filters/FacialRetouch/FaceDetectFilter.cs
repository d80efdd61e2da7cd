/*
 * Runs the native face finder on a bitmap and unpacks its flat coordinate array into one PointF
 * array per face, exposed through FaceCount and FacePoints.
 */
using System;
using System.Drawing;
using Inkjet.Editing.MIVONO;
using System.Diagnostics;

namespace Inkjet.Editing.Filters.FacialRetouch
{
    public class FaceDetectFilter : IEditFilter
    {
        public PointF[][] FacePoints { get; private set; }
        public Int32 FaceCount { get; private set; }

        public Boolean Apply(ref Bitmap image)
        {
            float[] ppoints;
            int maxFaces;
            int pointsPerFace;

            int returnCode=IPLApiClass.FacialRetouchGetFaces(ref image, out ppoints, out maxFaces, out pointsPerFace);
            if (returnCode != 0)
            {
                Trace.WriteLine(string.Format("FacialRetouch returned an error {0} description {1}.", returnCode, IPLApiClass.GetIPLErrorMessage(returnCode)));
                FaceCount = 0;
                // On an error code both properties are reset to empty, so no faces from an earlier
                // call remain.
                FacePoints = new PointF[0][];
                //Return controlled error (don't report upstream)
                return false;
            }
            int count = pointsPerFace * 2;
            // Example: pointsPerFace 3 gives count 6 floats per face; with 13 floats and maxFaces
            // 5, FaceCount is min(5, 13/6) = 2 and the trailing float is ignored.
            FaceCount = Math.Min(maxFaces, ppoints.Length/count);

            FacePoints = new PointF[FaceCount][];
            for (int k = 0; k < FaceCount; k++)
            {
                FacePoints[k] = new PointF[pointsPerFace];
            }

            for (int k = 0; k < FaceCount; k++)
            {
                int end = (k + 1)*count;
                int j = 0;
                for (int i = k*count; i < end; i++)
                {
                    //X is second coordinate (Y still first)
                    FacePoints[k][j] = new PointF(ppoints[i + 1], ppoints[i]);
                    // This increment plus the loop's makes i advance by two, reading one (Y, X)
                    // pair per point.
                    i++;
                    j++;
                }
            }

            return false;
        }
    }
}
