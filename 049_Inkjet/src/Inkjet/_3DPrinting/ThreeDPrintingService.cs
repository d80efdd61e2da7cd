/*
 * Finds stereo pairs among the 2D images in the media tray, turns each pair into an anaglyph
 * image, and swaps the results into the tray for the 3D printing workflow. Create3DPictures resets
 * the state and resolves the tray and the StereoAnaglyph engine; GetImagePairs and
 * Creating3DImages do nothing without them. Pairs found by GetImagePairs reach Creating3DImages
 * through m_ImagePairs, and results collect in m_3DImages. LoadImageTray and ReleaseImageTray swap
 * the tray contents out and back. Progress flows through ProcessingPercentage and its event, and
 * both work loops stop early once CancelCurrentOperation is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Media._3DPrinting;
using Inkjet.Core.Statistics;
using Inkjet.Core.Tray;
using Inkjet.Core.Workflow;
using Inkjet.Diagnostics.Logging;
using ThreeDPrinting;
using Inkjet._3DPrinting.Properties;

namespace Inkjet._3DPrinting
{
    public class ThreeDPrintingService : I3DPrintingService
    {
        /// <summary>
        /// 找到的图像对
        /// </summary>
        private List<ImagePair> m_ImagePairs = new List<ImagePair>();

        /// <summary>
        /// 创建成功的立体图
        /// </summary>
        private List<Inkjet.Core.Media.Image> m_3DImages = new List<Inkjet.Core.Media.Image>();

        /// <summary>
        /// Holds the tray's original elements while LoadImageTray shows the 3D results, so
        /// ReleaseImageTray can put them back.
        /// </summary>
        private List<MediaElement> m_MediaElementsStore = new List<MediaElement>();

        /// <summary>
        /// Stereo matching and anaglyph engine. It is null until Create3DPictures builds it, and
        /// the work methods check for that.
        /// </summary>
        private StereoAnaglyph m_StereoAnaglyph = null;

        /// <summary>
        /// 图像列表控件
        /// </summary>
        private IMediaElementTray m_MediaTray = null;

        /// <summary>
        /// 进度条的百分比
        /// </summary>
        private EventHandler m_ProcessingPercentageChagned;

        /// <summary>
        /// Written only through the ProcessingPercentage property so listeners are notified. The
        /// work loops clamp it at 100.
        /// </summary>
        private float m_ProcessingPercentage = 0;

        /// <summary>
        /// Polled between comparisons and between pairs. Setting it makes the running loop return
        /// at its next check, keeping results already gathered.
        /// </summary>
        private bool m_CancelCurrentOperation = false;

        /// <summary>
        /// 去图像图像列表控件中获得图像对，如果2D图像少于2幅，则无法创建3D图像
        /// </summary>
        /// <param name="xPairsFound">x图像对数</param>
        /// <param name="yPicturesNotFound">y幅左眼单视图没有找到匹配的右眼单视图</param>
        public void GetImagePairs(ref int xPairsFound, ref int yPicturesNotFound)
        {
            // With fewer than two tray elements no pair can exist. On this path yPicturesNotFound
            // is left as the caller passed it.
            if (m_StereoAnaglyph == null || m_MediaTray == null || m_MediaTray.MediaElements.Count <= 1)
            {
                xPairsFound = 0;
                return;
            }
            // One flag per tray element. An element already used in a pair is not compared again.
            List<bool> isMatched = new List<bool>();
            ProcessingPercentage = 0;
            // Step per comparison: n elements give n(n-1)/2 pairings, so 4 elements give 6
            // pairings at about 16.67 percent each.
            float increment = (100f / (((m_MediaTray.MediaElements.Count - 1) * m_MediaTray.MediaElements.Count) / 2f));
            for (int i = 0; i < m_MediaTray.MediaElements.Count; i++)
            {
                isMatched.Add(false);
            }
            int succeedImageNum = 0; int failImageNum = 0;

            // Greedy matching: each free element y is tried against every later free element x,
            // and the first x that passes all tests becomes its partner, with y as the left image
            // and x as the right.
            for (int y = 0; y < m_MediaTray.MediaElements.Count - 1; y++)//单视图
            {
                if (isMatched[y])
                {
                    // A row skipped whole still adds the progress of all its n-1-y pairings. For
                    // example, y = 1 of 4 elements adds 2 steps, so the bar keeps advancing at the
                    // same rate.
                    ProcessingPercentage += (m_MediaTray.MediaElements.Count - 1 - y) * increment;
                    ProcessingPercentage = ProcessingPercentage > 100 ? 100 : ProcessingPercentage;
                    continue;
                }
                for (int x = y + 1; x < m_MediaTray.MediaElements.Count; x++)//单视图
                {
                    // isMatched[y] turns true as soon as y finds a partner, so the remaining x
                    // values in this row only add progress.
                    if (isMatched[x] || isMatched[y])
                    {
                        ProcessingPercentage += increment;
                        ProcessingPercentage = ProcessingPercentage > 100 ? 100 : ProcessingPercentage;
                        continue;
                    }
                    // Cancelling here returns before the statistics call at the end, so an aborted
                    // search records no statistics.
                    if (m_CancelCurrentOperation)
                    {
                        return;
                    }
                    bool isTemporalStereoPair = false;
                    bool isSpatialStereoPair = false;
                    bool isSameSize = false;

                    int leftShiftedPixels = 0;
                    int rightShiftedPixels = 0;
                    float averageGrayValueDifference = 0;

                    // An element that is not an Image yields null here. The resulting exception is
                    // caught below and logged, and that pairing counts as neither success nor
                    // failure, though progress still advances.
                    Core.Media.Image leftImage = m_MediaTray.MediaElements[y] as Core.Media.Image;
                    Core.Media.Image rightImage = m_MediaTray.MediaElements[x] as Core.Media.Image;
                    try
                    {
                        // The cheap capture-time check runs first. The size comparison and the
                        // pixel-based spatial test run only for pairs it accepts, and the spatial
                        // test fills the shift values stored in the pair.
                        isTemporalStereoPair = m_StereoAnaglyph.isTemporalCandidatePair(leftImage.DateTaken, rightImage.DateTaken);

                        if (isTemporalStereoPair)
                        {
                            isSameSize = CompareImageSize(leftImage.Bitmap, rightImage.Bitmap);
                            if (isSameSize)
                            {
                                isSpatialStereoPair = m_StereoAnaglyph.isSpatialCandidatePair(leftImage.Bitmap, rightImage.Bitmap, ref leftShiftedPixels, ref rightShiftedPixels, ref averageGrayValueDifference);
                                if (isSpatialStereoPair)
                                {
                                    isMatched[y] = true;
                                    isMatched[x] = true;
                                    m_ImagePairs.Add(new ImagePair(leftImage, rightImage, leftShiftedPixels, rightShiftedPixels));
                                    // xPairsFound is added to, not reset, so the caller should
                                    // pass 0. Each rejected pairing counts as one failure in the
                                    // statistics.
                                    xPairsFound = xPairsFound + 1;
                                    succeedImageNum++;
                                }
                                else
                                {
                                    failImageNum++;
                                }
                            }
                            else
                            {
                                failImageNum++;
                            }
                        }
                        else
                        {
                            failImageNum++;
                        }
                        // The right image's bitmap is released after every comparison, matched or
                        // not, to keep memory bounded while the loop runs over the tray. A later
                        // read of Image.Bitmap loads it again from its source.
                        rightImage.Bitmap.Dispose();
                        rightImage.Bitmap = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex, LogType.Error, this);
                    }
                    ProcessingPercentage += increment;
                    ProcessingPercentage = ProcessingPercentage > 100 ? 100 : ProcessingPercentage;
                }
                // Recomputed after each row from the running pair count: 5 elements with 2 pairs
                // found so far give 1 image not found.
                int pictureNotFound = (m_MediaTray.MediaElements.Count - (xPairsFound * 2));
                yPicturesNotFound = pictureNotFound > 0 ? pictureNotFound : 0;

                // Once its row is done, an unmatched y can no longer be paired because later rows
                // only look at higher indices, so its bitmap is freed now.
                if (!isMatched[y])
                {
                    Bitmap bitmap = (m_MediaTray.MediaElements[y] as Core.Media.Image).Bitmap;
                    if (bitmap != null)
                    {
                        (m_MediaTray.MediaElements[y] as Core.Media.Image).Bitmap.Dispose();
                        (m_MediaTray.MediaElements[y] as Core.Media.Image).Bitmap = null;

                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                }
            }
            // Reached only when the search runs to the end without cancellation.
            CollectCreate3DImageData(succeedImageNum, failImageNum);
        }

        /// <summary>
        /// 创建立体图
        /// </summary>
        public void Creating3DImages()
        {
            ProcessingPercentage = 0;
            if (m_StereoAnaglyph != null && m_ImagePairs != null && m_ImagePairs.Count > 0)
            {
                // Integer step, so 3 pairs give 33 per pair and the bar ends at 99.
                int increment = 100 / (m_ImagePairs.Count);
                int index = 0;
                // The try wraps the whole loop, so one failing pair logs the error and leaves the
                // remaining pairs unprocessed.
                try
                {
                    foreach (var imagePair in m_ImagePairs)
                    {
                        if (m_CancelCurrentOperation)
                        {
                            return;
                        }
                        Bitmap bitmap = m_StereoAnaglyph.CreateStereoAnaglyph(imagePair.LeftImage.Bitmap, imagePair.RightImage.Bitmap, imagePair.HorizontalOffset, imagePair.VerticalOffset, 1);
                        // A pair with no resulting bitmap adds no entry, so m_3DImages can hold
                        // fewer items than m_ImagePairs. The index still advances, so names follow
                        // pair positions.
                        if (bitmap != null)
                        {
                            // Named by pair position (0.bmp, 1.bmp, and so on) under the left
                            // image's path, and marked as edited.
                            Core.Media.Image image = new Core.Media.Image(imagePair.LeftImage.Path, index.ToString() + ".bmp", bitmap, true);
                            image.IsEdited = true;
                            m_3DImages.Add(image);
                        }

                        ProcessingPercentage += increment;
                        ProcessingPercentage = ProcessingPercentage > 100 ? 100 : ProcessingPercentage;

                        index++;

                        // Both source bitmaps are freed after each anaglyph to bound memory across
                        // many pairs.
                        imagePair.LeftImage.Bitmap.Dispose();
                        imagePair.LeftImage.Bitmap = null;

                        imagePair.RightImage.Bitmap.Dispose();
                        imagePair.RightImage.Bitmap = null;

                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogType.Error, this);
                }
            }
        }

        public void CreateTips()
        {
            // Shown modally. While it is open, a registered JumpManager holds it as the current
            // dialog and is flagged as modal, and both are cleared once it closes.
            TipsFormFor3DPrinting tipsForm = new TipsFormFor3DPrinting();

            JumpManager jumpManager = ServiceLocator.Current.GetService<JumpManager>();
            if (jumpManager != null)
            {
                jumpManager.DialogInstance = tipsForm;
                jumpManager.isModelForm = true;
            }
            Inkjet.Utilities.Window.ShowDialog(tipsForm);
            if (jumpManager != null)
            {
                jumpManager.isModelForm = false;
                jumpManager.DialogInstance = null;
            }
        }

        /// <summary>
        /// 创建3D图像
        /// </summary>
        /// <returns>创建是否成功</returns>
        public bool Create3DPictures()
        {
            // Each run starts from a fresh engine and empty pair and result lists, so results of
            // an earlier run are not mixed in.
            m_StereoAnaglyph = new StereoAnaglyph(30, 45);

            m_MediaTray = ServiceLocator.Current.GetService<IMediaElementTray>();

            m_ImagePairs.Clear();
            m_3DImages.Clear();

            // The processing screen is shown modally, and its CreatingImagesSuccess becomes the
            // return value.
            Processing3DImageScreen window = new Processing3DImageScreen();
            JumpManager jumpManager = ServiceLocator.Current.GetService<JumpManager>();
            jumpManager.isModelForm = true;
            Inkjet.Utilities.Window.ShowDialog(window);
            jumpManager.isModelForm = false;
            return window.CreatingImagesSuccess;
        }

        public void LoadImageTray()
        {
            // Without a tray resolved by Create3DPictures there is nothing to swap.
            if (m_MediaTray == null)
            {
                return;
            }

            // The current elements are stashed before the tray is emptied, and then only the
            // created 3D images are shown. ReleaseImageTray reverses this.
            m_MediaElementsStore.Clear();

            foreach (Core.Media.MediaElement element in m_MediaTray.MediaElements)
            {
                m_MediaElementsStore.Add(element);
            }
            m_MediaTray.RemoveAll();
            foreach (Core.Media.Image image in m_3DImages)
            {
                m_MediaTray.Add(image);
            }
        }

        public void ReleaseImageTray()
        {
            if (m_MediaTray == null || m_MediaElementsStore == null)
            {
                return;
            }

            // Bitmaps of everything currently shown, normally the 3D results, are freed before the
            // stashed elements are restored. If LoadImageTray was not called first, the store is
            // empty and the tray ends up empty.
            foreach (Core.Media.MediaElement element in m_MediaTray.MediaElements)
            {
                if ((element as Core.Media.Image).Bitmap != null)
                {
                    (element as Core.Media.Image).Bitmap.Dispose();
                    (element as Core.Media.Image).Bitmap = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
            m_MediaTray.RemoveAll();
            m_MediaTray.AddRange(m_MediaElementsStore);
            m_MediaElementsStore.Clear();
            m_MediaTray.DeselectAll();
        }

        public bool IsRunning
        {
            get
            {
                IWorkBench bench = ServiceLocator.Current.GetService<IWorkBench>();

                IWorkflow threeDPrintingWorkflow = bench.GetWorkflow("ThreeDPrinting");

                // True only while the workflow registered as ThreeDPrinting is the workbench's
                // current one.
                return bench != null && threeDPrintingWorkflow != null && threeDPrintingWorkflow == bench.CurrentWorkflow;
            }
        }
        public bool CanShow3DPrintingTipsForm
        {
            get
            {
                return Settings.Default.Show3DPrintingTipsForm;
            }
            set
            {
                // Saved at once so the choice persists between runs.
                Settings.Default.Show3DPrintingTipsForm = value;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// 创建立体图像进度条
        /// </summary>
        public event EventHandler ProcessingPercentageChagned
        {
            add
            {
                this.m_ProcessingPercentageChagned += value;
            }
            remove
            {
                this.m_ProcessingPercentageChagned -= value;
            }
        }

        /// <summary>
        /// Set from outside to stop GetImagePairs or Creating3DImages at their next check.
        /// </summary>
        public bool CancelCurrentOperation
        {
            get
            {
                return m_CancelCurrentOperation;
            }
            set
            {
                if (m_CancelCurrentOperation == value)
                {
                    return;
                }
                else
                {
                    m_CancelCurrentOperation = value;
                }
            }
        }

        public float ProcessingPercentage
        {
            get
            {
                return this.m_ProcessingPercentage;
            }
            set
            {
                // The event fires only on a real change and carries empty args, so handlers read
                // the new value from this property.
                if (m_ProcessingPercentage == value)
                {
                    return;
                }
                this.m_ProcessingPercentage = value;
                if (m_ProcessingPercentageChagned != null)
                {
                    m_ProcessingPercentageChagned(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// 显示Navigation界面
        /// </summary>
        public void ShowNavigationAfterInstall()
        {
            // Shown only while the ShowNavigationForm setting is on. A registered JumpManager
            // tracks it as a preview dialog while it is open.
            if (!Settings.Default.ShowNavigationForm)
            {
                return;
            }
            ThreeDPrintingAfterInstall formForThreeDPrinitingLoadPap = new ThreeDPrintingAfterInstall();
            JumpManager jumpManager = ServiceLocator.Current.GetService<JumpManager>();
            if (jumpManager != null)
            {
                jumpManager.DialogInstance = formForThreeDPrinitingLoadPap;
                jumpManager.isPreviewForm = true;
            }
            Inkjet.Utilities.Window.ShowDialog(formForThreeDPrinitingLoadPap);
            if (jumpManager != null)
            {
                jumpManager.DialogInstance = null;
                jumpManager.isPreviewForm = false;
            }
        }

        /// <summary>
        /// 显示装纸界面
        /// </summary>
        public string DoPrint(string selectedPrinterName)
        {
            // With the load-paper step turned off, the printer name passes through unchanged.
            // Otherwise it is returned only when the dialog closes with OK.
            if (!Settings.Default.ShowLoadPaper)
            {
                return selectedPrinterName;
            }
            LoadPaper3DPrinting formForThreeDPrinitingLoadPap = new LoadPaper3DPrinting(selectedPrinterName);
            JumpManager jumpManager = ServiceLocator.Current.GetService<JumpManager>();
            if (jumpManager != null)
            {
                jumpManager.DialogInstance = formForThreeDPrinitingLoadPap;
                jumpManager.isPreviewForm = true;
            }
            DialogResult dialogResult = Inkjet.Utilities.Window.ShowDialog(formForThreeDPrinitingLoadPap);
            if (jumpManager != null)
            {
                jumpManager.DialogInstance = null;
                jumpManager.isPreviewForm = false;
            }
            if (dialogResult == DialogResult.OK)
            {
                return selectedPrinterName;
            }
            else
            {
                //取消打印,返回null
                return null;
            }
        }


        /// <summary>
        /// 收集统计数据
        /// </summary>
        /// <param name="succeedImageNum">生成成功的对数</param>
        /// <param name="failImageNum">生成失败的对数</param>
        private void CollectCreate3DImageData(int succeedImageNum, int failImageNum)
        {
            // Statistics failures are logged and swallowed so they cannot break 3D image creation.
            try
            {
                DataCollector dataCollector = new DataCollector();
                dataCollector.DumpCreate3DImageJob(succeedImageNum, failImageNum);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogType.Error, this);
            }
        }

        /// <summary>
        /// 比较两幅图的大小是否一致
        /// </summary>
        /// <param name="leftImage">左眼视图</param>
        /// <param name="rightImage">右眼视图</param>
        /// <returns>是/否</returns>
        private bool CompareImageSize(Bitmap leftImage, Bitmap rightImage)
        {
            // A missing bitmap, or an exception while reading a size, counts as a mismatch, which
            // GetImagePairs tallies as a failed pairing.
            if (leftImage != null && rightImage != null)
            {
                try
                {
                    if (leftImage.Size == rightImage.Size)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogType.Error, this);
                }
            }
            return false;
        }
    }
}
