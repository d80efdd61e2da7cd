/*
 * Connects System.Drawing bitmaps to a native image-processing library. That library provides
 * filters, tone and colour adjustments, face retouching and geometric operations. Most wrappers
 * lock each bitmap into a native image handle through IPLHelper, make one imported call, and then
 * unlock those handles with the same bitmap and handle pairs. Two-bitmap overloads write into a
 * caller-supplied destination, and when the native code is nonzero they repoint destImage at
 * srcImage and report IPLSuccess. One-bitmap overloads edit srcImage in place, either through a
 * locked clone or by passing one handle as both source and destination. Rotate, Zoom, Crop and
 * EasyFrame receive a new native image, copy it into a fresh Bitmap and close it, while the
 * byte-buffer wrappers forward raw pixel arrays with no locking at all.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using Inkjet;
using Inkjet.Scanning;
using System.Drawing.Imaging;

namespace Inkjet.Editing.MIVONO
{
    /// <summary>
    /// Every member is static, so callers use the class name directly; the only shared state is the
    /// three pattern bitmaps used by Texture2 and the public maskFrameDic dictionary.
    /// </summary>
    public class IPLApiClass
    {


        #region DLL import
        //************************************basic import************************************
        [DllImport("KImagePL.dll", EntryPoint = "IPLInitImagePalette")]
        private static extern int IPLInitImagePalette(IntPtr srcImage, int entries, ref byte palettes);

        /// <summary>
        /// Reached only through CloseImage, which filters out zero handles before calling it.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLCloseImage")]
        private static extern int IPLCloseImage(IntPtr srcImage);


        //************************************image process import************************************
        [DllImport("KImagePL.dll", EntryPoint = "IPLMirror")]
        private static extern int IPLMirror(IntPtr srcImage, IntPtr destImage);

        [DllImport("KImagePL.dll", EntryPoint = "IPLFlip")]
        private static extern int IPLFlip(IntPtr srcImage, IntPtr destImage);

        [DllImport("KImagePL.dll", EntryPoint = "IPLSepia")]
        private static extern int IPLSepia(IntPtr srcImage, IntPtr destImage);

        [DllImport("KImagePL.dll", EntryPoint = "IPLBlackWhite")]
        private static extern int IPLBlackWhite(IntPtr srcImage, IntPtr destImage);

        [DllImport("KImagePL.dll", EntryPoint = "IPLNegative")]
        private static extern int IPLNegative(IntPtr srcImage, IntPtr destImage);

        [DllImport("KImagePL.dll", EntryPoint = "IPLGray")]
        private static extern int IPLGray(IntPtr srcImage, IntPtr destImage);

        [DllImport("KImagePL.dll", EntryPoint = "IPLColorize")]
        private static extern int IPLColorize(IntPtr srcImage, IntPtr destImage, int hue, int saturation, int lightness);

        /// <summary>
        /// destImage is an out parameter, so the native side hands back a newly created image
        /// instead of filling an existing one. The Rotate wrapper converts that image to a Bitmap
        /// and closes it.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLRotate")]
        private static extern int IPLRotate(IntPtr srcImage, out IntPtr destImage, int interMethod, double angle, bool keepSize, KRGB fillColor);

        /// <summary>
        /// Like IPLRotate, the resized result comes back through the out handle as a new native
        /// image that the wrapper must convert and close.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLZoom")]
        private static extern int IPLZoom(IntPtr srcImage, out IntPtr destImage, int interMethod, int width, int height);

        /// <summary>
        /// Rect travels by value as a struct. The cropped result is a new native image returned
        /// through the out handle.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLCrop")]
        private static extern int IPLCrop(IntPtr srcImage, out IntPtr destImage, Rect rect);

        [DllImport("KImagePL.dll", EntryPoint = "IPLTexture")]
        private static extern int IPLTexture(IntPtr srcImage, IntPtr destImage, int depth);

        /// <summary>
        /// Takes a third handle between source and destination; Texture2 fills it with the locked
        /// pattern bitmap selected by textureType.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLTexture2")]
        private static extern int IPLTexture2(IntPtr srcImage, IntPtr patternImage, IntPtr destImage, double pFactor, double pLum);


        //************************************Calc Process import************************************
        [DllImport("KImagePL.dll", EntryPoint = "IPLLevels")]
        private static extern int IPLLevels(IntPtr srcImage, IntPtr destImage, TLevelsParam levels);

        /// <summary>
        /// Receives a pointer to a TCurve that CurveCalculate has copied into unmanaged memory.
        /// After the call, CurveCalculate copies it back so that fields written by the native code
        /// reach the caller.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLCurveCalculate")]
        private static extern int IPLCurveCalculate(IntPtr curve);

        /// <summary>
        /// CurveArray here, like TLevelsParam above, is passed by value, so the native call cannot
        /// change the caller's copy.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLCurves")]
        private static extern int IPLCurves(IntPtr srcImage, IntPtr destImage, CurveArray curves);

        [DllImport("KImagePL.dll", EntryPoint = "IPLHue")]
        private static extern int IPLHue(IntPtr srcImage, IntPtr destImage, int hue);

        [DllImport("KImagePL.dll", EntryPoint = "IPLSaturation")]
        private static extern int IPLSaturation(IntPtr srcImage, IntPtr destImage, double saturation);

        [DllImport("KImagePL.dll", EntryPoint = "IPLViginette")]
        private static extern int IPLViginette(IntPtr srcImage, IntPtr destImage, double vgn, double amount);

        [DllImport("KImagePL.dll", EntryPoint = "IPLSunset")]
        private static extern int IPLSunset(IntPtr srcImage, IntPtr destImage, int threshold, int range, int opacity);

        [DllImport("KImagePL.dll", EntryPoint = "IPLAddNoise")]
        private static extern int IPLAddNoise(IntPtr srcImage, IntPtr destImage, int intensity, int saturation, double coverage);

        [DllImport("KImagePL.dll", EntryPoint = "IPLReduceNoise")]
        private static extern int IPLReduceNoise(IntPtr srcImage, IntPtr destImage, int radius, double strength);

        /// <summary>
        /// In this group each ref byte parameter takes the first element of a byte array, which
        /// gives the native code a pointer to the whole buffer. No array length is passed, only
        /// channel, height, width and, for the stride forms, stride and components per pixel. The
        /// buffers must therefore cover whatever size those arguments describe.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLPixelToPlanarImage")]
        private static extern int IPLPixelToPlanarImage(ref byte bytepPixelImage, ref byte bytepPlanarImage, int lChannels, int lHeight, int lWidth);

        [DllImport("KImagePL.dll", EntryPoint = "IPLPixelToPlanarStride")]
        private static extern int IPLPixelToPlanarStride(ref byte bytepPixelStride, ref byte bytepPlanarStride, int lChannels, int lHeight, int lWidth, int lStride, int lComponentsPerPixel);

        [DllImport("KImagePL.dll", EntryPoint = "IPLPlanarToPixelImage")]
        private static extern int IPLPlanarToPixelImage(ref byte bytepPlanarImage, ref byte bytepPixelImage, int lChannels, int lHeight, int lWidth);

        [DllImport("KImagePL.dll", EntryPoint = "IPLPlanarToPixelStride")]
        private static extern int IPLPlanarToPixelStride(ref byte bytepPlanarStride, ref byte bytepPixelStride, int lChannels, int lHeight, int lWidth, int lStride, int lComponentsPerPixel);

        /// <summary>
        /// lpPairsFound is passed by reference so that the count written by the native call is
        /// visible to the caller afterwards.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLRemoveRedEye")]
        private static extern int IPLRemoveRedEye(ref byte bytepPlanarImage, int lChannels, int lHeight, int lWidth, ref int lpPairsFound);

        /// <summary>
        /// The exposure, shadow, highlight and flare-percentage arguments are ref doubles, so
        /// values written by the native call come back to the caller. The two switches are plain
        /// ints in this planar form.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLAutoAdjustImage")]
        private static extern int IPLAutoAdjustImage(ref byte bytepPlanarImage, int lChannels, int lHeight, int lWidth, ref double dpExposure, ref double dpShadow, ref double dpHighlight, int lLowContrast, int lFlareSwitch, ref double dpFlarePct);

        [DllImport("KImagePL.dll", EntryPoint = "IPLRestoreColors")]
        private static extern int IPLRestoreColors(ref byte bytepPlanarImage, int lChannels, int lHeight, int lWidth);

        [DllImport("KImagePL.dll", EntryPoint = "IPLSharpenImage")]
        private static extern int IPLSharpenImage(ref byte bytepPlanarImage, int lChannels, int lHeight, int lWidth, int lSharpenLevel, int lResolution);

        /// <summary>
        /// Unlike the other planar imports, this one takes no channel count. retouchLevel is passed
        /// by reference.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLFacialRetouch")]
        private static extern int IPLFacialRetouch(ref byte bytepPlanarImage, int lHeight, int lWidth, bool oneTouch, ref int retouchLevel);

        [DllImport("KImagePL.dll", EntryPoint = "IPLApplySunset")]
        private static extern int IPLApplySunset(ref byte bytepPlanarImage, int lChannels, int lHeight, int lWidth, int warmcool, int sat);

        [DllImport("KImagePL.dll", EntryPoint = "IPLEmboss")]
        private static extern int IPLEmboss(IntPtr srcImage, IntPtr destImage, int nAngle, int nAmount, int nPixHeight);

        /// <summary>
        /// The StringBuilder is marshaled as a writable character buffer whose size is its
        /// capacity; the native call writes the text for code into it.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLGetRetCodeDescription")]
        private static extern int IPLGetRetCodeDescription(int code, StringBuilder dataBuf);

        [DllImport("KImagePL.dll", EntryPoint = "IPLScanline")]
        private static extern int IPLScanline(IntPtr srcImage, IntPtr destImage, KRGB RGB, int lineMode, double dTransparency);

        [DllImport("KImagePL.dll", EntryPoint = "IPLAutoExposure")]
        private static extern int IPLAutoExposure(IntPtr srcImage, IntPtr destImage);

        [DllImport("KImagePL.dll", EntryPoint = "IPLAutoExposureSBA")]
        private static extern int IPLAutoExposureSBA(IntPtr srcImage, IntPtr destImage);

        [DllImport("KImagePL.dll", EntryPoint = "IPLAdjustExposureSBA")]
        private static extern int IPLAdjustExposureSBA(IntPtr srcImage, IntPtr destImage, double dExpoStops);

        /// <summary>
        /// The two-dimensional double array is passed as a pointer to its elements, so its shape
        /// must match what the native call reads.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLColorBalance")]
        private static extern int IPLColorBalance(IntPtr srcImage, IntPtr destImage, bool bPreserve_luminosity, double[,] ColorRangle);

        [DllImport("KImagePL.dll", EntryPoint = "IPLWhiteBalance")]
        private static extern int IPLWhiteBalance(IntPtr srcImage, IntPtr destImage);

        [DllImport("KImagePL.dll", EntryPoint = "IPLAdjustWhiteBalance")]
        private static extern int IPLAdjustWhiteBalance(IntPtr srcImage, IntPtr destImage, double dColorRatio);

        /// <summary>
        /// Returns a new framed image through the out handle, following the same pattern as
        /// IPLRotate and IPLZoom.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLEasyFrame")]
        private static extern int IPLEasyFrame(IntPtr srcImage, out IntPtr destImage, int easyFrameType);

        [DllImport("KImagePL.dll", EntryPoint = "IPLDyeFade3")]
        private static extern int IPLDyeFade3(IntPtr srcImage, IntPtr destImage);

        /// <summary>
        /// contourPtr is a float buffer allocated by the caller, and NumFaces and contourLength are
        /// in-out counts. FacialRetouchGetFaces sets contourLength to its buffer length before the
        /// call.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLFacialRetouchGetFaces")]
        private static extern int IPLFacialRetouchGetFaces(IntPtr srcImage, float[] contourPtr, ref int NumFaces, ref int contourLength);

        /// <summary>
        /// TouchLevelPtr is passed by reference as a single int, and NumFaces is passed by value.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLFacialRetouchApply")]
        private static extern int IPLFacialRetouchApply(IntPtr srcImage, IntPtr destImage, ref int TouchLevelPtr, int NumFaces);

        [DllImport("KImagePL.dll", EntryPoint = "IPLFacialRetouchAuto")]
        private static extern int IPLFacialRetouchAuto(IntPtr srcImage, IntPtr destImage);

        /// <summary>
        /// Works on image handles with bool switches instead of a planar buffer with ints. It keeps
        /// the same ref outputs as IPLAutoAdjustImage.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLKPTAutoAdjustImage")]
        private static extern int IPLKPTAutoAdjustImage(IntPtr srcImage, IntPtr destImage, ref double dExposure, ref double dShadow, ref double dHighlight, bool bLowContrast, bool bFlareSwitch, ref double dFlarePct);

        /// <summary>
        /// Takes the same settings as IPLKPTAutoAdjustImage, but every value is passed by value, so
        /// nothing is reported back through the arguments.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLKPTManualAdjustImage")]
        private static extern int IPLKPTManualAdjustImage(IntPtr srcImage, IntPtr destImage, double dExposure, double dShadow, double dHighlight, bool bLowContrast, bool bFlareSwitch, double dFlarePct);

        /// <summary>
        /// lPaisFound is a C# long, which is 64 bits, and it is passed by reference so the native
        /// call can write to it.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLAREA")]
        private static extern int IPLAREA(IntPtr srcImage, IntPtr destImage, ref long lPaisFound);

        [DllImport("KImagePL.dll", EntryPoint = "IPLAdjustRGB")]
        private static extern int IPLAdjustRGB(IntPtr srcImage, IntPtr destImage, int lRed, int lGreen, int lBlue);

        [DllImport("KImagePL.dll", EntryPoint = "IPLAdjustBrightness")]
        private static extern int IPLAdjustBrightness(IntPtr srcImage, IntPtr destImage, double dBrightness);
        [DllImport("KImagePL.dll", EntryPoint = "IPLAdjustContrast")]
        private static extern int IPLAdjustContrast(IntPtr srcImage, IntPtr destImage, double dContrast);
        [DllImport("KImagePL.dll", EntryPoint = "IPLAdjustSaturate")]
        private static extern int IPLAdjustSaturate(IntPtr srcImage, IntPtr destImage, double dSaturate);

        /// <summary>
        /// Shares the IPLSharpenImage entry point with the planar declaration above. C# chooses
        /// between the two overloads from the argument types, and this one takes two image handles
        /// and a long resolution.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLSharpenImage")]
        private static extern int IPLSharpenImage(IntPtr srcImage, IntPtr destImage, int lSharpenLevel, long lResolution);
        [DllImport("KImagePL.dll", EntryPoint = "IPLAdjustExposure")]
        private static extern int IPLAdjustExposure(IntPtr srcImage, IntPtr destImage, double dExposure);
        [DllImport("KImagePL.dll", EntryPoint = "IPLAdjustHighlight")]
        private static extern int IPLAdjustHighlight(IntPtr srcImage, IntPtr destImage, double dHighlight);
        [DllImport("KImagePL.dll", EntryPoint = "IPLAdjustShadow")]
        private static extern int IPLAdjustShadow(IntPtr srcImage, IntPtr destImage, double dShadow);
        /// <summary>
        /// filterSize and pymanicLevel are exposed by the import, but both AdjustNoise wrappers pin
        /// them to 3.
        /// </summary>
        [DllImport("KImagePL.dll", EntryPoint = "IPLAdjustNoise")]
        private static extern int IPLAdjustNoise(IntPtr srcImage, IntPtr destImage, int filterSize, int pymanicLevel, double noiseLevel);




        //************************************Image IO import************************
        [DllImport("KImageIO.dll", EntryPoint = "IPLOpenImage")]
        private static extern IntPtr IPLOpenImage(string fileName);

        /// <summary>
        /// IPLOpenImage above and IPLSaveImage here come from KImageIO.dll rather than
        /// KImagePL.dll. No CharSet is given, so the file name strings are marshaled with the
        /// default ANSI character set.
        /// </summary>
        [DllImport("KImageIO.dll", EntryPoint = "IPLSaveImage")]
        private static extern IntPtr IPLSaveImage(IntPtr srcImage, string fileName);
        #endregion

        /// <summary>
        /// Zero is the only native return code the wrappers treat as success; any other value sends
        /// them into their failure branch.
        /// </summary>
        public const int IPLSuccess = 0;

        /// <summary>
        /// Pattern images that Texture2 chooses by textureType: 0 selects paper, 1 canvas and 2
        /// brick. They are static, so every caller shares the same three bitmaps.
        /// </summary>
        private static Bitmap patternImagePaper;
        private static Bitmap patternImageBrick;
        private static Bitmap patternImageCanvas;

        
        #region basic

        /// <summary>
        /// Calls the native palette function only when the handle is nonzero. The native result is
        /// discarded and IPLSuccess is returned either way. With a nonzero handle, an empty
        /// palettes array throws IndexOutOfRangeException at palettes[0] before any native call
        /// happens.
        /// </summary>
        public static int InitImagePalette(IntPtr srcImage, int entries, byte[] palettes)
        {
            if (srcImage != IntPtr.Zero)
            {
                IPLInitImagePalette(srcImage, entries, ref palettes[0]);
            }



            return IPLSuccess;
        }
        /// <summary>
        /// A zero handle is skipped, so closing IntPtr.Zero does nothing. The native result is
        /// discarded and IPLSuccess is always returned.
        /// </summary>
        public static int CloseImage(IntPtr srcImage)
        {
            if (srcImage != IntPtr.Zero)
            {
                IPLCloseImage(srcImage);
            }
            return IPLSuccess;
        }
        #endregion

        #region process
        /// <summary>
        /// Mirrors srcImage into destImage, which must already exist. On a nonzero native code both
        /// handles are unlocked first, and then the caller's destImage variable is repointed at
        /// srcImage, so afterwards both refer to the same source bitmap and the call still reports
        /// IPLSuccess.
        /// </summary>
        public static int Mirror(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage)
		{
			IntPtr ptrSrcImage = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr ptrDestImage = IPLHelper.LockBitmapToTImage(destImage);
			int ret= IPLMirror(ptrSrcImage, ptrDestImage);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
				IPLHelper.UnlockBitmapToTImage(destImage, ptrDestImage);
				destImage = srcImage;
				return IPLSuccess;
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
			IPLHelper.UnlockBitmapToTImage(destImage, ptrDestImage);
			// ret can only be IPLSuccess here, because any other value took the branch above.
			return ret;
		}
        /// <summary>
        ///  Mirror the image with the given options. The function is for call back function.
        /// </summary>
        /// <param name="srcImage">Source Image</param>
        public static int Mirror(ref System.Drawing.Bitmap srcImage)
        {
            // The copy gives the native call an unchanged source to read while it writes into
            // srcImage. A mirror moves pixels to the opposite side, so reading and writing one
            // buffer would feed already-moved pixels back into the result.
            Bitmap cloneImage = IPLHelper.Clone(srcImage);
            IntPtr ptrSrcImage = IPLHelper.LockBitmapToTImage(srcImage);
            IntPtr ptrDestImage = IPLHelper.LockBitmapToTImage(cloneImage);
            // The argument order is reversed compared with the two-bitmap overload: the clone is
            // the source and srcImage is the destination that ends up edited.
            int ret = IPLMirror(ptrDestImage, ptrSrcImage);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
                IPLHelper.UnlockBitmapToTImage(cloneImage, ptrDestImage);
                // Unlike the two-bitmap overload, this path returns the native error code and does
                // not replace srcImage.
                return ret;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
            IPLHelper.UnlockBitmapToTImage(cloneImage, ptrDestImage);
            return ret;
        }

		/// <summary>
		/// Flips srcImage into destImage using the same failure rule as Mirror. The success path
		/// returns the constant IPLSuccess rather than ret, which has the same value there.
		/// </summary>
		public static int Flip(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage)
		{
			IntPtr ptrSrcImage = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr ptrDestImage = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLFlip(ptrSrcImage, ptrDestImage);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
				IPLHelper.UnlockBitmapToTImage(destImage, ptrDestImage);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
			IPLHelper.UnlockBitmapToTImage(destImage, ptrDestImage);
			return IPLSuccess; 
		}
        /// <summary>
        ///  Flip the image with the given options. The function is for call back function.
        /// </summary>
        /// <param name="srcImage">Source Image</param>
        public static int Flip(ref System.Drawing.Bitmap srcImage)
        {
            // The clone serves as the read-only source while IPLFlip writes into srcImage itself,
            // because a flip moves pixels to the opposite side just as a mirror does.
            Bitmap cloneImage = IPLHelper.Clone(srcImage);
            IntPtr ptrSrcImage = IPLHelper.LockBitmapToTImage(srcImage);
            IntPtr ptrDestImage = IPLHelper.LockBitmapToTImage(cloneImage);
            int ret = IPLFlip(ptrDestImage, ptrSrcImage);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
                IPLHelper.UnlockBitmapToTImage(cloneImage, ptrDestImage);
                // Returns the nonzero native code to the caller, as the in-place Mirror does.
                return ret;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
            IPLHelper.UnlockBitmapToTImage(cloneImage, ptrDestImage);
            return IPLSuccess; 
        }

		/// <summary>
		/// Applies IPLSepia from srcImage into destImage; a nonzero code leaves destImage referring
		/// to srcImage and still reports IPLSuccess.
		/// </summary>
		public static int Sepia(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage)
		{
			IntPtr ptrSrcImage = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr ptrDestImage = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLSepia(ptrSrcImage, ptrDestImage);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
				IPLHelper.UnlockBitmapToTImage(destImage, ptrDestImage);
				destImage = srcImage;
				return IPLSuccess; 
			}

			IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
			IPLHelper.UnlockBitmapToTImage(destImage, ptrDestImage);
			return IPLSuccess; 

		}
        /// <summary>
        ///  Sepia the image with the given options. The function is for call back function.
        /// </summary>
        /// <param name="srcImage">Source Image</param>
        public static int Sepia(ref System.Drawing.Bitmap srcImage)
        {
            // As in the in-place Mirror, the clone is passed as the native source and srcImage as
            // the destination.
            Bitmap cloneImage = IPLHelper.Clone(srcImage);
            IntPtr ptrSrcImage = IPLHelper.LockBitmapToTImage(srcImage);
            IntPtr ptrDestImage = IPLHelper.LockBitmapToTImage(cloneImage);
            int ret = IPLSepia(ptrDestImage, ptrSrcImage);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
                IPLHelper.UnlockBitmapToTImage(cloneImage, ptrDestImage);
                // Returns IPLSuccess even when the native code is nonzero, unlike the in-place
                // Mirror, Flip and BlackWhite overloads, which return the code.
                return IPLSuccess; 
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
            IPLHelper.UnlockBitmapToTImage(cloneImage, ptrDestImage);
            return IPLSuccess; 
        }

		/// <summary>
		/// Runs IPLBlackWhite from srcImage into destImage using the same lock, call and unlock
		/// order, and the same failure rule, as Sepia.
		/// </summary>
		public static int BlackWhite(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage)
		{
			IntPtr ptrSrcImage = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr ptrDestImage = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLBlackWhite(ptrSrcImage, ptrDestImage);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
				IPLHelper.UnlockBitmapToTImage(destImage, ptrDestImage);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
			IPLHelper.UnlockBitmapToTImage(destImage, ptrDestImage);
			return IPLSuccess; 
		}

        /// <summary>
        ///  BlackWhite the image with the given options. The function is for call back function.
        /// </summary>
        /// <param name="srcImage">Source Image</param>
        public static int BlackWhite(ref System.Drawing.Bitmap srcImage)
        {
            // The clone is the source that the native filter reads, and srcImage receives the
            // result.
            Bitmap cloneImage = IPLHelper.Clone(srcImage);
            IntPtr ptrSrcImage = IPLHelper.LockBitmapToTImage(srcImage);
            IntPtr ptrDestImage = IPLHelper.LockBitmapToTImage(cloneImage);
            int ret = IPLBlackWhite(ptrDestImage, ptrSrcImage);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
                IPLHelper.UnlockBitmapToTImage(cloneImage, ptrDestImage);
                // The native error code is passed back on failure, so in-place callers can see it.
                return ret;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
            IPLHelper.UnlockBitmapToTImage(cloneImage, ptrDestImage);
            return IPLSuccess; 
        }

		/// <summary>
		/// Runs IPLNegative from srcImage into destImage. Whether it fails or succeeds it returns
		/// IPLSuccess, and on failure destImage is made to refer to srcImage.
		/// </summary>
		public static int Negative(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage)
		{
			IntPtr ptrSrcImage = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr ptrDestImage = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLNegative(ptrSrcImage, ptrDestImage);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
				IPLHelper.UnlockBitmapToTImage(destImage, ptrDestImage);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
			IPLHelper.UnlockBitmapToTImage(destImage, ptrDestImage);
			return IPLSuccess; 
		}

		/// <summary>
		/// Runs IPLGray with the same two-bitmap contract: destImage must be preallocated, and a
		/// nonzero code swaps it for srcImage.
		/// </summary>
		public static int Gray(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage)
		{
			IntPtr ptrSrcImage = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr ptrDestImage = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLGray(ptrSrcImage, ptrDestImage);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
				IPLHelper.UnlockBitmapToTImage(destImage, ptrDestImage);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
			IPLHelper.UnlockBitmapToTImage(destImage, ptrDestImage);
			return IPLSuccess; 
		}

		/// <summary>
		/// hue, saturation and lightness are passed straight through with no range checks here, so
		/// any limits are enforced only by the native call.
		/// </summary>
		public static int Colorize(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, int hue, int saturation, int lightness)
		{
			IntPtr ptrSrcImage = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr ptrDestImage = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLColorize(ptrSrcImage, ptrDestImage, hue, saturation, lightness);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
				IPLHelper.UnlockBitmapToTImage(destImage, ptrDestImage);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, ptrSrcImage);
			IPLHelper.UnlockBitmapToTImage(destImage, ptrDestImage);
			return IPLSuccess; 
		}

		/// <summary>
		/// Returns a new Bitmap instead of writing into a destination. On a native failure it
		/// returns the same srcImage object, and if locking gives IntPtr.Zero it returns null, so
		/// callers must handle three outcomes: a new bitmap, the original or null.
		/// </summary>
		public static System.Drawing.Bitmap Rotate(ref System.Drawing.Bitmap srcImage, int interMethod, double angle, bool keepSize, KRGB fillColor)
		{
			IntPtr destImg = Marshal.AllocHGlobal(Marshal.SizeOf(new KImage()));
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			if (srcImg != IntPtr.Zero)
			{
				// destImg is an out argument, so after the call it holds whatever image handle the
				// native side produced.
				int err = IPLRotate(srcImg, out destImg, interMethod, angle, keepSize, fillColor);
				if (err != IPLSuccess)
				{
					IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
					return srcImage;
				}
                // The Bitmap is built while destImg is still open, and only then is destImg passed
                // to CloseImage; reversing the two steps would leave nothing to convert.
                Bitmap rlt = IPLHelper.CreateBitmapfromTImage(destImg);
				CloseImage(destImg);
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				return rlt;
			}
			// Reached only when locking produced IntPtr.Zero; in that case no native call is made
			// and nothing is unlocked.
			return null;
		}
		
		/// <summary>
		/// Asks IPLZoom for a width-by-height result using the given interMethod. It returns the
		/// original srcImage object if the native code is nonzero or the out handle is zero, and
		/// otherwise returns a new Bitmap.
		/// </summary>
		public static System.Drawing.Bitmap Zoom(ref System.Drawing.Bitmap srcImage, int interMethod, int width, int height)
		{
			IntPtr destImage = Marshal.AllocHGlobal(Marshal.SizeOf(new KImage()));
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			int err = IPLZoom(srcImg, out destImage, interMethod, width, height);
			if (err != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				return srcImage;
			}
			// The source is unlocked before the result is converted, because from here on only the
			// native output handle is needed.
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
            if (destImage != IntPtr.Zero)
            {
                Bitmap rlt = IPLHelper.CreateBitmapfromTImage(destImage);
                CloseImage(destImage);
                return rlt;
            }
            return srcImage;
		}

		/// <summary>
		/// rect goes to IPLCrop unchanged, with no clamping to the bitmap bounds here. The method
		/// returns srcImage itself on failure or when the result handle is zero, and otherwise
		/// returns a new cropped Bitmap built from the native output.
		/// </summary>
		public static System.Drawing.Bitmap Crop(ref System.Drawing.Bitmap srcImage, Rect rect)
		{
			IntPtr destImage = Marshal.AllocHGlobal(Marshal.SizeOf(new KImage()));
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			int err = IPLCrop(srcImg, out destImage, rect);
			if (err != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				return srcImage;
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
            // A zero handle after a successful call also falls through to returning srcImage, so
            // callers cannot tell from the result alone whether cropping took place.
            if (destImage != IntPtr.Zero)
            {
                Bitmap rlt = IPLHelper.CreateBitmapfromTImage(destImage);
                CloseImage(destImage);
                return rlt;
            }
            return srcImage;
		}

		/// <summary>
		/// depth passes through unchanged. A nonzero code makes destImage refer to srcImage, while
		/// success returns ret, which equals IPLSuccess.
		/// </summary>
		public static int Texture(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, int depth)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLTexture(srcImg, destImg, depth);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return ret;
		}
		
		/// <summary>
		/// Locks three bitmaps: source, destination and the pattern chosen below. On both paths all
		/// three are unlocked with their own handles, and on failure destImage is repointed at
		/// srcImage.
		/// </summary>
		public static int Texture2(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, int textureType ,double pFactor, double pLum)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
            IntPtr patternImg=IntPtr.Zero;
            Bitmap patternImage=null;
            // textureType 0 picks patternImagePaper, 1 picks patternImageCanvas and 2 picks
            // patternImageBrick; for example, passing 2 locks the brick pattern. Any other value
            // leaves patternImage null.
            switch (textureType)
            {
                case 0:
                    patternImage = patternImagePaper;
                    break;
                case 1:
                    patternImage = patternImageCanvas;
                    break;
                case 2:
                    patternImage = patternImageBrick;
                    break;
            }
            // The pattern is locked after the switch so that whichever bitmap was chosen is the
            // one handed to IPLTexture2 and unlocked afterwards.
            patternImg = IPLHelper.LockBitmapToTImage(patternImage);
			int ret = IPLTexture2(srcImg, patternImg, destImg, pFactor, pLum);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				IPLHelper.UnlockBitmapToTImage(patternImage, patternImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			IPLHelper.UnlockBitmapToTImage(patternImage, patternImg);
			return ret;
		}
		#endregion

		#region calc process
		/// <summary>
		/// TLevelsParam is a value copy, so the caller's levels are never altered. Failure handling
		/// is the same as in the other two-bitmap wrappers.
		/// </summary>
		public static int Levels(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, TLevelsParam levels)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLLevels(srcImg, destImg, levels);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return ret;
		}

		/// <summary>
		/// Sends curve on a round trip through unmanaged memory: the struct is copied out,
		/// processed by the native call and copied back into the caller's variable. The copy back
		/// happens whether or not the call succeeded, and the native code is returned unchanged.
		/// </summary>
		public static int CurveCalculate(ref TCurve curve)
		{
			IntPtr ptrCurve = Marshal.AllocHGlobal(Marshal.SizeOf(new TCurve()));
			Marshal.StructureToPtr(curve, ptrCurve, true);
			int ret = IPLCurveCalculate(ptrCurve);
			// Reading the struct back is what makes anything the native call wrote into the TCurve
			// visible to the caller; skipping this step would leave curve exactly as it was passed
			// in.
			curve = (TCurve)Marshal.PtrToStructure(ptrCurve, typeof(TCurve));
			return ret;
		}

		/// <summary>
		/// CurveArray is passed by value, and a nonzero code leaves destImage referring to
		/// srcImage, as Levels does.
		/// </summary>
		public static int Curves(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, CurveArray curves)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLCurves(srcImg, destImg, curves);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return ret;
		}

		/// <summary>
		/// hue is passed through without checks. A failure unlocks both bitmaps and then makes
		/// destImage refer to srcImage.
		/// </summary>
		public static int Hue(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, int hue)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLHue(srcImg, destImg, hue);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return ret;
		}

		/// <summary>
		/// Uses the double saturation import with a separate destination. This overload reports
		/// IPLSuccess even when the native code is nonzero.
		/// </summary>
		public static int Saturation(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, double saturation)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLSaturation(srcImg, destImg, saturation);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return ret;
		}

        /// <summary>
        ///  Saturation the image with the given options. The function is for call back function.
        /// </summary>
        /// <param name="srcImage">Source Image</param>
        public static int Saturation(ref System.Drawing.Bitmap srcImage, double saturation)
        {
            // The same handle is passed as both source and destination, so the native call edits
            // srcImage in place; unlike Mirror and Flip, no clone is taken here.
            IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);

            int ret = IPLSaturation(srcImg, srcImg, saturation);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
                // Returns the nonzero native code, so in-place callers see the failure, unlike the
                // two-bitmap overload above.
                return ret;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
            return ret;
        }

		/// <summary>
		/// vgn and amount are passed straight to IPLViginette without checks; the usual two-bitmap
		/// failure rule applies.
		/// </summary>
		public static int Viginette(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, double vgn, double amount)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLViginette(srcImg, destImg, vgn, amount);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return ret;
		}

		/// <summary>
		/// threshold, range and opacity are passed through as ints with no clamping in this
		/// wrapper.
		/// </summary>
		public static int Sunset(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, int threshold, int range, int opacity)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLSunset(srcImg, destImg, threshold, range, opacity);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return ret;
		}

		/// <summary>
		/// intensity and saturation are ints and coverage is a double, and all three go straight to
		/// IPLAddNoise.
		/// </summary>
		public static int AddNoise(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, int intensity, int saturation, double coverage)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLAddNoise(srcImg, destImg, intensity, saturation, coverage);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return ret;
		}

		/// <summary>
		/// radius and strength are passed through unchanged; as in the other two-bitmap wrappers,
		/// destImage ends up referring to srcImage if the native call fails.
		/// </summary>
		public static int ReduceNoise(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, int radius, double strength)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLReduceNoise(srcImg, destImg, radius,strength);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return ret;
		}

		/// <summary>
		/// A thin pass-through: the caller supplies the first byte of each array by ref, so the
		/// native code works on both whole buffers, and its return code comes back unchanged with
		/// no success check.
		/// </summary>
		public static int PixelToPlanarImage(ref byte bytepPixelImage, ref byte bytepPlanarImage, int lChannels, int lHeight, int lWidth)
		{
			return IPLPixelToPlanarImage(ref bytepPixelImage, ref bytepPlanarImage, lChannels, lHeight, lWidth);
		}

		/// <summary>
		/// Adds lStride and lComponentsPerPixel to the plain conversion, which lets the row length
		/// in bytes differ from the width times the channels. The return code is passed back as is.
		/// </summary>
		public static int PixelToPlanarStride(ref byte bytepPixelStride, ref byte bytepPlanarStride, int lChannels, int lHeight, int lWidth, int lStride, int lComponentsPerPixel)
		{
			return IPLPixelToPlanarStride(ref bytepPixelStride, ref bytepPlanarStride, lChannels, lHeight, lWidth, lStride, lComponentsPerPixel);
		}

		/// <summary>
		/// The reverse of PixelToPlanarImage, with the same rule that both arrays must be sized for
		/// the given channels, height and width.
		/// </summary>
		public static int PlanarToPixelImage(ref byte bytepPlanarImage, ref byte bytepPixelImage, int lChannels, int lHeight, int lWidth)
		{
			return IPLPlanarToPixelImage(ref bytepPlanarImage, ref bytepPixelImage, lChannels, lHeight, lWidth);
		}

		public static int PlanarToPixelStride(ref byte bytepPlanarStride, ref byte bytepPixelStride, int lChannels, int lHeight, int lWidth, int lStride, int lComponentsPerPixel)
		{
			return IPLPlanarToPixelStride(ref bytepPlanarStride, ref bytepPixelStride, lChannels, lHeight, lWidth, lStride, lComponentsPerPixel);
		}

		/// <summary>
		/// Works on a planar buffer in place, and lpPairsFound is passed through by ref so the
		/// native count reaches the caller.
		/// </summary>
		public static int RemoveRedEye(ref byte bytepPlanarImage, int lChannels, int lHeight, int lWidth, ref int lpPairsFound)
		{
			return IPLRemoveRedEye(ref bytepPlanarImage, lChannels, lHeight, lWidth, ref lpPairsFound);
		}

		/// <summary>
		/// All four ref doubles are forwarded by reference, so values the native call writes into
		/// exposure, shadow, highlight and flare percentage reach the caller's variables.
		/// </summary>
		public static int AutoAdjustImage(ref byte bytepPlanarImage, int lChannels, int lHeight, int lWidth, ref double dpExposure, ref double dpShadow, ref double dpHighlight, int lLowContrast, int lFlareSwitch, ref double dpFlarePct)
		{
			return IPLAutoAdjustImage(ref bytepPlanarImage, lChannels, lHeight, lWidth, ref dpExposure, ref dpShadow, ref dpHighlight, lLowContrast, lFlareSwitch, ref dpFlarePct);
		}

		/// <summary>
		/// Works on the planar buffer in place and returns the native code directly.
		/// </summary>
		public static int RestoreColors(ref byte bytepPlanarImage, int lChannels, int lHeight, int lWidth)
		{
			return IPLRestoreColors(ref bytepPlanarImage, lChannels, lHeight, lWidth);
		}

		/// <summary>
		/// The planar SharpenImage overload. The bitmap overloads further down reach the same
		/// native entry point through the handle-based import.
		/// </summary>
		public static int SharpenImage(ref byte bytepPlanarImage, int lChannels, int lHeight, int lWidth, int lSharpenLevel, int lResolution)
		{
			return IPLSharpenImage(ref bytepPlanarImage, lChannels, lHeight, lWidth, lSharpenLevel, lResolution);
		}

		/// <summary>
		/// Unlike the other planar wrappers it takes no channel count. retouchLevel is forwarded by
		/// ref, and oneTouch is passed as a bool.
		/// </summary>
		public static int FacialRetouch(	ref byte bytepPlanarImage, int lHeight, int lWidth,bool oneTouch, ref int retouchLevel)
		{
            return IPLFacialRetouch(ref bytepPlanarImage, lHeight, lWidth,oneTouch, ref retouchLevel);
		}

		/// <summary>
		/// warmcool and sat are passed straight through, and the planar buffer is edited in place.
		/// </summary>
		public static int ApplySunset(ref byte bytepPlanarImage, int lChannels, int lHeight, int lWidth, int warmcool, int sat)
		{
			return IPLApplySunset(ref bytepPlanarImage, lChannels, lHeight, lWidth, warmcool, sat);
		}

		/// <summary>
		/// nAngle, nAmount and nPixHeight are passed to IPLEmboss unchanged. A nonzero code makes
		/// destImage refer to srcImage, and ret is returned on success.
		/// </summary>
		public static int EmbossImage(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, int nAngle, int nAmount, int nPixHeight)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLEmboss(srcImg, destImg, nAngle, nAmount, nPixHeight);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return ret;
		}

		/// <summary>
		/// Allocates a buffer of 260 characters for the native description and returns whatever
		/// text ends up in it. The native return value is ignored, so for an unrecognised code the
		/// result is whatever the call left in the buffer, which may be empty.
		/// </summary>
		public static string GetIPLErrorMessage(int code)
		{
			StringBuilder dataBuf = new StringBuilder(260);
			IPLGetRetCodeDescription(code, dataBuf);
			return dataBuf.ToString();
		}
		#endregion

		#region portraitpro
		/// <summary>
		/// Passes the KRGB struct by value together with lineMode and dTransparency; the failure
		/// and success paths both return IPLSuccess.
		/// </summary>
		public static int ScanlineImage(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, KRGB RGB, int lineMode, double dTransparency)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLScanline(srcImg, destImg, RGB, lineMode, dTransparency);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

		/// <summary>
		/// Takes no parameters besides the two bitmaps. A nonzero code leaves destImage referring
		/// to srcImage and still reports IPLSuccess.
		/// </summary>
		public static int AutoExposure(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLAutoExposure(srcImg, destImg);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

		/// <summary>
		/// Same shape as AutoExposure, but it calls the SBA variant of the native function.
		/// </summary>
		public static int AutoExposureSBA(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLAutoExposureSBA(srcImg, destImg);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

		/// <summary>
		/// dExpoStops passes straight through to the native call. This two-bitmap form swallows
		/// errors, while the in-place overload below returns them.
		/// </summary>
		public static int AdjustExposureSBA(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, double dExpoStops)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLAdjustExposureSBA(srcImg, destImg, dExpoStops);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

        /// <summary>
        /// The in-place form passes one handle as both source and destination, so srcImage is
        /// changed directly.
        /// </summary>
        public static int AdjustExposureSBA(ref System.Drawing.Bitmap srcImage, double dExpoStops)
        {
            IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);

            int ret = IPLAdjustExposureSBA(srcImg, srcImg, dExpoStops);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);

                // The native code is returned here, so a failure is visible to in-place callers.
                return ret;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
            return IPLSuccess;
        }

		/// <summary>
		/// ColorRangle is passed as a two-dimensional double array and bPreserve_luminosity as a
		/// bool, both unchanged. The usual two-bitmap failure rule applies.
		/// </summary>
		public static int ColorBalance(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, bool bPreserve_luminosity, double[,] ColorRangle)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLColorBalance(srcImg, destImg, bPreserve_luminosity, ColorRangle);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

		/// <summary>
		/// Runs automatic IPLWhiteBalance from srcImage into destImage; failures are reported as
		/// IPLSuccess, with destImage repointed at srcImage.
		/// </summary>
		public static int WhiteBalance(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLWhiteBalance(srcImg, destImg);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

		/// <summary>
		/// dColorRatio goes straight to IPLAdjustWhiteBalance. Failure makes destImage refer to
		/// srcImage.
		/// </summary>
		public static int AdjustWhiteBalance(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, double dColorRatio)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLAdjustWhiteBalance(srcImg, destImg, dColorRatio);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

        /// <summary>
        /// The in-place counterpart: the handle is passed twice, and the native error code is
        /// returned on failure.
        /// </summary>
        public static int AdjustWhiteBalance(ref System.Drawing.Bitmap srcImage, double dColorRatio)
        {
            IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);

            int ret = IPLAdjustWhiteBalance(srcImg, srcImg, dColorRatio);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);

                return ret;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
            return IPLSuccess;
        }

        /// <summary>
        /// Returns a new framed Bitmap built from the native output. It returns srcImage itself on
        /// a native failure and null when locking yields IntPtr.Zero, mirroring Rotate.
        /// </summary>
        public static System.Drawing.Bitmap EasyFrame(ref System.Drawing.Bitmap srcImage, int easyFrameType)
		{
			IntPtr destImg = Marshal.AllocHGlobal(Marshal.SizeOf(new KImage()));
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			if (srcImg != IntPtr.Zero)
			{
				// destImg is overwritten by the out argument, so the handle converted and closed
				// below is the one the native call produced.
				int err = IPLEasyFrame(srcImg, out destImg, easyFrameType);
				if (err != IPLSuccess)
				{
					IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
					return srcImage;
				}
				Bitmap rlt = IPLHelper.CreateBitmapfromTImage(destImg);
				CloseImage(destImg);
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				return rlt;
			}
			return null;
		}

		/// <summary>
		/// Runs IPLDyeFade3 into destImage and reports IPLSuccess on both paths.
		/// </summary>
		public static int DyeFade3(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLDyeFade3(srcImg, destImg);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

        /// <summary>
        /// In-place form: the single locked handle is both source and destination, and the native
        /// code is returned on failure.
        /// </summary>
        public static int DyeFade3(ref System.Drawing.Bitmap srcImage)
        {
            IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);

            int ret = IPLDyeFade3(srcImg, srcImg);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
                return ret;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
            return IPLSuccess;
        }

        /// <summary>
        /// Preallocates a 520-float contour buffer and passes 520 in as contourLength; the native
        /// call may update both counts. The three outputs are assigned identically on both paths,
        /// and IPLSuccess is returned even after a failure, so the return value does not show one.
        /// </summary>
        public static int FacialRetouchGetFaces(ref System.Drawing.Bitmap srcImage, out float[] contourPtr,out int NumFaces, out int contourLength)
		{
			float[] contourTemp=new float[520];
			int NumFacesTemp=0;
			// Starts equal to contourTemp.Length; after the call it holds whatever the native side
			// reported.
			int contourLengthTemp=520;

			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			int ret = IPLFacialRetouchGetFaces(srcImg, contourTemp, ref NumFacesTemp, ref contourLengthTemp);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				// The out parameters have to be assigned on every path before returning, so the
				// failure branch copies the same buffers and counts as the success branch.
				contourPtr=contourTemp;
				NumFaces=NumFacesTemp;
				contourLength=contourLengthTemp;
				return IPLSuccess; 
			}

			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);			
			contourPtr=contourTemp;
			NumFaces=NumFacesTemp;
			contourLength=contourLengthTemp;
			return ret;
		}

		/// <summary>
		/// TouchLevelPtr is forwarded by ref and NumFaces by value. A nonzero code makes destImage
		/// refer to srcImage and still reports IPLSuccess.
		/// </summary>
		public static int FacialRetouchApply(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, ref int TouchLevelPtr,int NumFaces)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLFacialRetouchApply(srcImg, destImg, ref TouchLevelPtr, NumFaces);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

        /// <summary>
        /// In-place retouch: the same handle is source and destination, and the native code is
        /// returned on failure.
        /// </summary>
        public static int FacialRetouchApply(ref System.Drawing.Bitmap srcImage, ref int TouchLevelPtr, int NumFaces)
        {
            IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);

            int ret = IPLFacialRetouchApply(srcImg, srcImg, ref TouchLevelPtr, NumFaces);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);

                return ret;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);

            return IPLSuccess;
        }

        /// <summary>
        /// Runs IPLFacialRetouchAuto from srcImage into destImage under the usual two-bitmap
        /// failure rule.
        /// </summary>
        public static int FacialRetouchAuto(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLFacialRetouchAuto(srcImg, destImg);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

		/// <summary>
		/// The four ref doubles reach the caller with whatever the native call wrote, even in the
		/// failure branch, where IPLSuccess is returned anyway. The two bool switches are passed by
		/// value.
		/// </summary>
		public static int KPTAutoAdjustImage(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, ref double dExposure, ref double dShadow, ref double dHighlight, bool bLowContrast, bool bFlareSwitch, ref double dFlarePct)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLKPTAutoAdjustImage(srcImg, destImg, ref dExposure, ref dShadow, ref dHighlight, bLowContrast, bFlareSwitch, ref dFlarePct);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}
        /// <summary>
        /// In-place form: the handle is passed twice, the ref doubles are forwarded, and a nonzero
        /// code is returned to the caller.
        /// </summary>
        public static int KPTAutoAdjustImage(ref System.Drawing.Bitmap srcImage, ref double dExposure, ref double dShadow, ref double dHighlight, bool bLowContrast, bool bFlareSwitch, ref double dFlarePct)
        {
            IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);

            int ret = IPLKPTAutoAdjustImage(srcImg, srcImg, ref dExposure, ref dShadow, ref dHighlight, bLowContrast, bFlareSwitch, ref dFlarePct);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);

                return ret;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);

            return IPLSuccess;
        }

		/// <summary>
		/// All settings are passed by value, so nothing is written back. A nonzero code makes
		/// destImage refer to srcImage and still reports IPLSuccess.
		/// </summary>
		public static int KPTManualAdjustImage(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, double dExposure, double dShadow, double dHighlight, bool bLowContrast, bool bFlareSwitch, double dFlarePct)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLKPTManualAdjustImage(srcImg, destImg, dExposure, dShadow, dHighlight, bLowContrast, bFlareSwitch, dFlarePct);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}
        /// <summary>
        /// The function is for call back, it modifies the given image in place.
        /// </summary>
        public static int KPTManualAdjustImage(ref System.Drawing.Bitmap srcImage, double dExposure, double dShadow, double dHighlight, bool bLowContrast, bool bFlareSwitch, double dFlarePct)
        {
            // The in-place form returns ret on both paths, which is the native code on failure and
            // IPLSuccess otherwise.
            IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);

            int ret = IPLKPTManualAdjustImage(srcImg, srcImg, dExposure, dShadow, dHighlight, bLowContrast, bFlareSwitch, dFlarePct);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
                return ret;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
            return ret;
        }

		/// <summary>
		/// lPaisFound is forwarded by ref to the native call. IPLSuccess is returned either way,
		/// and destImage refers to srcImage after a failure.
		/// </summary>
		public static int AREA(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, ref long lPaisFound)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLAREA(srcImg, destImg, ref lPaisFound);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess;
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess;
		}

        /// <summary>
        /// In-place form: source and destination share one handle, lPaisFound is passed by ref, and
        /// the native code is returned on failure.
        /// </summary>
        public static int AREA(ref System.Drawing.Bitmap srcImage, ref long lPaisFound)
        {
            IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);

            int ret = IPLAREA(srcImg, srcImg, ref lPaisFound);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);

                return ret;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);

            return IPLSuccess;
        }

        /// <summary>
        /// lRed, lGreen and lBlue pass through as ints with no clamping; the usual two-bitmap
        /// failure rule applies.
        /// </summary>
        public static int AdjustRGB(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, int lRed, int lGreen, int lBlue)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLAdjustRGB(srcImg, destImg, lRed, lGreen, lBlue);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

		/// <summary>
		/// dBrightness goes straight to IPLAdjustBrightness. A failure repoints destImage at
		/// srcImage and reports IPLSuccess.
		/// </summary>
		public static int AdjustBrightness(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, double dBrightness)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLAdjustBrightness(srcImg, destImg, dBrightness);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}
        /// <summary>
        ///  AdjustBrightness the image with the given options. The function is for call back function.
        /// </summary>
        /// <param name="srcImage">Source Image</param>
        public static int AdjustBrightness(ref System.Drawing.Bitmap srcImage, double dBrightness)
        {
            // The single handle serves as both source and destination, so the brightness change
            // lands in srcImage; the native code is returned on failure.
            IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
            int ret = IPLAdjustBrightness(srcImg, srcImg, dBrightness);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
                return ret;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
            return IPLSuccess;
        }

		/// <summary>
		/// dContrast is passed through unchanged, and failure handling follows the other two-bitmap
		/// adjusters.
		/// </summary>
		public static int AdjustContrast(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, double dContrast)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLAdjustContrast(srcImg, destImg, dContrast);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}
        /// <summary>
        ///  AdjustContrast the image with the given options. The function is for call back function.
        /// </summary>
        /// <param name="srcImage">Source Image</param>
        public static int AdjustContrast(ref System.Drawing.Bitmap srcImage, double dContrast)
        {
            // Edits srcImage in place by passing its handle twice, and returns the native code if
            // that code is nonzero.
            IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
            int ret = IPLAdjustContrast(srcImg, srcImg, dContrast);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
                return ret;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
            return IPLSuccess;
        }

		/// <summary>
		/// dSaturate goes to IPLAdjustSaturate, which is a separate import from IPLSaturation used
		/// by Saturation above.
		/// </summary>
		public static int AdjustSaturate(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, double dSaturate)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLAdjustSaturate(srcImg, destImg, dSaturate);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

        /// <summary>
        ///  AdjustSaturate the image with the given options. The function is for call back function.
        /// </summary>
        /// <param name="srcImage">Source Image</param>
        public static int AdjustSaturate(ref System.Drawing.Bitmap srcImage, double dSaturate)
        {
            // In-place saturate: one handle is source and destination, and failures return the
            // native code.
            IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);

            int ret = IPLAdjustSaturate(srcImg, srcImg, dSaturate);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
                return ret;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
            return IPLSuccess;
        }

		/// <summary>
		/// Calls the handle-based IPLSharpenImage import, and lResolution is passed as a 64-bit
		/// long. A nonzero code makes destImage refer to srcImage.
		/// </summary>
		public static int SharpenImage(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, int lSharpenLevel, long lResolution)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLSharpenImage(srcImg, destImg, lSharpenLevel, lResolution);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

        /// <summary>
        ///  SharpenImage the image with the given options. The function is for call back function.
        /// </summary>
        /// <param name="srcImage">Source Image</param>
        public static int SharpenImage(ref System.Drawing.Bitmap srcImage, int lSharpenLevel, long lResolution)
        {
            // In-place sharpen using the same handle-based import; the native code is returned on
            // failure.
            IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
            int ret = IPLSharpenImage(srcImg, srcImg, lSharpenLevel, lResolution);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
                return ret;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
            return IPLSuccess;
        }

		/// <summary>
		/// dExposure passes straight through. This two-bitmap wrapper has no in-place overload in
		/// this class.
		/// </summary>
		public static int AdjustExposure(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, double dExposure)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLAdjustExposure(srcImg, destImg, dExposure);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

		/// <summary>
		/// dHighlight passes straight through, and failures leave destImage referring to srcImage
		/// while still reporting IPLSuccess.
		/// </summary>
		public static int AdjustHighlight(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, double dHighlight)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLAdjustHighlight(srcImg, destImg, dHighlight);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

		/// <summary>
		/// dShadow passes straight through, following the same two-bitmap contract as
		/// AdjustHighlight.
		/// </summary>
		public static int AdjustShadow(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, double dShadow)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLAdjustShadow(srcImg, destImg, dShadow);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}

		/// <summary>
		/// Pins filterSize and pymanicLevel to 3, so only the noise level comes from the caller;
		/// for example, a dNoiseLevel of 0.5 becomes the call IPLAdjustNoise(src, dest, 3, 3, 0.5).
		/// </summary>
		public static int AdjustNoise(ref System.Drawing.Bitmap srcImage, ref System.Drawing.Bitmap destImage, double dNoiseLevel)
		{
			IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
			IntPtr destImg = IPLHelper.LockBitmapToTImage(destImage);
			int ret = IPLAdjustNoise(srcImg, destImg,3,3,dNoiseLevel);
			if (ret != IPLSuccess)
			{
				IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
				IPLHelper.UnlockBitmapToTImage(destImage, destImg);
				destImage = srcImage;
				return IPLSuccess; 
			}
			IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
			IPLHelper.UnlockBitmapToTImage(destImage, destImg);
			return IPLSuccess; 
		}
        /// <summary>
        ///  AdjustNoise the image with the given options. The function is for call back function.
        /// </summary>
        /// <param name="srcImage">Source Image</param>
        public static int AdjustNoise(ref System.Drawing.Bitmap srcImage,  double dNoiseLevel)
        {
            // Uses the same fixed 3, 3 arguments in place. Unlike most other in-place overloads, a
            // failure here still returns IPLSuccess.
            IntPtr srcImg = IPLHelper.LockBitmapToTImage(srcImage);
            int ret = IPLAdjustNoise(srcImg, srcImg, 3, 3, dNoiseLevel);
            if (ret != IPLSuccess)
            {
                IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
                return IPLSuccess;
            }
            IPLHelper.UnlockBitmapToTImage(srcImage, srcImg);
            return IPLSuccess; 
        }

		#endregion

		/// <summary>
		/// Returns the native result unchanged, with no check for IntPtr.Zero.
		/// </summary>
		public static IntPtr OpenImage(string fileName)
		{
			return IPLOpenImage(fileName);
		}
        /// <summary>
        /// Returns whatever pointer IPLSaveImage gives back, untouched and unchecked.
        /// </summary>
        public static IntPtr SaveImage(IntPtr srcImage, string fileName)
		{
			return IPLSaveImage(srcImage, fileName);
		}


        /// <summary>
        /// Public and static, so every caller shares this one string-keyed dictionary of Bitmaps
        /// for as long as the class is loaded.
        /// </summary>
        public static Dictionary<String, Bitmap> maskFrameDic = new Dictionary<string,Bitmap>();
       
    }
}
