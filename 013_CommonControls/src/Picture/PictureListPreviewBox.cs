/*
 * Shows one picture at a time, taken from either a plain image list or a media element collection,
 * with a page label and previous/next buttons underneath. SetImageList and SetImageIndex drive
 * image-list mode, where each bitmap is loaded synchronously. SetMediaElementCollection and
 * SetMediaElementIndex drive collection mode: the element's thumbnail is shown at once, then a
 * background worker loads a bitmap that replaces it when the completed handler runs. The page
 * buttons pick the mode by whether a collection has been set. Public setters and update methods
 * re-post themselves to the UI thread with BeginInvoke when called from another thread, and they
 * share state under one re-entrant lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Tray;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using CommonControls.Properties;
using Inkjet.Diagnostics;
using Image = Inkjet.Core.Media.Image;
using BackgroundWorker = Inkjet.Utilities.BackgroundWorker;

namespace CommonControls.Picture
{
    using Label = System.Windows.Forms.Label;
    using Panel = System.Windows.Forms.Panel;
    /// <summary>
    /// 图片显示控件，同时显示一组图片
    /// </summary>
    public class PictureListPreviewBox : UserControl
    {
        #region Designer

        /// <summary>
        /// 组件容器
        /// </summary>
        private IContainer components;
        /// <summary>
        /// 主布局面板
        /// </summary>
        private TableLayoutPanel m_MainLayoutPanel;
        /// <summary>
        /// 页号面板
        /// </summary>
        private Panel m_PageMarkPanel;
        /// <summary>
        /// 页号标签
        /// </summary>
        private Label m_PageMarkLabel;
        /// <summary>
        /// 前一页按钮
        /// </summary>
        private CommonControls.Button.BitmapButton m_PreviousPageButton;
        /// <summary>
        /// 后一页按钮
        /// </summary>
        private CommonControls.Button.BitmapButton m_NextPageButton;
        /// <summary>
        /// 图片预览框
        /// </summary>
        private PicturePreviewBox m_PicturePreviewBox;

        /// <summary>
        /// 释放使用的资源
        /// </summary>
        /// <param name="disposing">是否释放托管资源</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer component container is disposed here; the base class disposes the
            // child controls it holds.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化控件布局
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PictureListPreviewBox));
            m_MainLayoutPanel = new TableLayoutPanel();
            m_PageMarkPanel = new Panel();
            m_PageMarkLabel = new Label();
            m_PreviousPageButton = new CommonControls.Button.BitmapButton();
            m_NextPageButton = new CommonControls.Button.BitmapButton();
            m_PicturePreviewBox = new PicturePreviewBox();
            m_MainLayoutPanel.SuspendLayout();
            m_PageMarkPanel.SuspendLayout();
            SuspendLayout();
            // 
            // m_MainLayoutPanel
            // 
            resources.ApplyResources(m_MainLayoutPanel, "m_MainLayoutPanel");
            m_MainLayoutPanel.Controls.Add(m_PageMarkPanel, 0, 1);
            m_MainLayoutPanel.Controls.Add(m_PicturePreviewBox, 0, 0);
            m_MainLayoutPanel.Name = "m_MainLayoutPanel";
            // 
            // m_PageMarkPanel
            // 
            m_PageMarkPanel.Controls.Add(m_PageMarkLabel);
            m_PageMarkPanel.Controls.Add(m_PreviousPageButton);
            m_PageMarkPanel.Controls.Add(m_NextPageButton);
            resources.ApplyResources(m_PageMarkPanel, "m_PageMarkPanel");
            m_PageMarkPanel.Name = "m_PageMarkPanel";
            // 
            // m_PageMarkLabel
            // 
            resources.ApplyResources(m_PageMarkLabel, "m_PageMarkLabel");
            m_PageMarkLabel.BackColor = Color.Transparent;
            m_PageMarkLabel.FlatStyle = FlatStyle.Popup;
            m_PageMarkLabel.ForeColor = Color.FromArgb(189, 188, 188);
            m_PageMarkLabel.Name = "m_PageMarkLabel";
            // 
            // m_PreviousPageButton
            // 
            resources.ApplyResources(m_PreviousPageButton, "m_PreviousPageButton");
            m_PreviousPageButton.BackColor = Color.Transparent;
            m_PreviousPageButton.DisabledBitmap = Resources.PreviousPageDisabled;
            m_PreviousPageButton.DownBitmap = null;
            m_PreviousPageButton.HighlightBitmap = null;
            m_PreviousPageButton.Name = "m_PreviousPageButton";
            m_PreviousPageButton.ShowFocusRectangle = true;
            m_PreviousPageButton.ShowTooltip = true;
            m_PreviousPageButton.TabStop = false;
            m_PreviousPageButton.UpBitmap = Resources.PreviousPage;
            m_PreviousPageButton.UseVisualStyleBackColor = false;
            m_PreviousPageButton.Click += m_PreviousPageButton_Click;
            // 
            // m_NextPageButton
            // 
            resources.ApplyResources(m_NextPageButton, "m_NextPageButton");
            m_NextPageButton.BackColor = Color.Transparent;
            m_NextPageButton.DisabledBitmap = Resources.NextPageDisabled;
            m_NextPageButton.DownBitmap = null;
            m_NextPageButton.HighlightBitmap = null;
            m_NextPageButton.Name = "m_NextPageButton";
            m_NextPageButton.ShowFocusRectangle = true;
            m_NextPageButton.ShowTooltip = true;
            m_NextPageButton.TabStop = false;
            m_NextPageButton.UpBitmap = Resources.NextPage;
            m_NextPageButton.UseVisualStyleBackColor = false;
            m_NextPageButton.Click += m_NextPageButton_Click;
            // 
            // m_PicturePreviewBox
            // 
            resources.ApplyResources(m_PicturePreviewBox, "m_PicturePreviewBox");
            m_PicturePreviewBox.Name = "m_PicturePreviewBox";
            m_PicturePreviewBox.OperationButtonsEnable = false;
            m_PicturePreviewBox.OperationButtonsVisiable = true;
            m_PicturePreviewBox.SaveImageInfo = null;
            m_PicturePreviewBox.SizeMode = PreviewSizeMode.ShrinkOnly;
            // 
            // PictureListPreviewBox
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.Transparent;
            Controls.Add(m_MainLayoutPanel);
            resources.ApplyResources(this, "$this");
            Name = "PictureListPreviewBox";
            m_MainLayoutPanel.ResumeLayout(false);
            m_PageMarkPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #region Member

        /// <summary>
        /// 图片列表
        /// </summary>
        private readonly List<Image> m_ImageList = new List<Image>();
        /// <summary>
        /// 显示的图片编号（从0开始）
        /// </summary>        
        private int m_PictureIndex = -1;
        /// <summary>
        /// 显示的媒体集合编号（从0开始）
        /// </summary>
        private int m_MediaElementCollectionIndex = -1;
        /// <summary>
        /// 对象锁
        /// </summary>
        private readonly object m_ObjectLock = new object();

        /// <summary>
        /// 媒体集合
        /// </summary>
        private IMediaElementCollection m_MediaElementCollection;
        /// <summary>
        /// 当前预览的图像
        /// </summary>
        private Bitmap m_CurrentBitmap;
        /// <summary>
        /// 当前预览图对应的元素
        /// </summary>
        private MediaElement m_CurrentBitmapParentElement;

        /// <summary>
        /// 图像加载线程
        /// </summary>
        private BackgroundWorker m_ImageLoadingWorker;
        /// <summary>
        /// 上一个预览的媒体元素
        /// </summary>
        private MediaElement m_PreMediaElement;
        /// <summary>
        /// 是否重新预览相同的媒体元素
        /// </summary>
        private bool m_RefreshPreviewMediaElement;
        /// <summary>
        /// 是否显示带操作按钮的预览
        /// </summary>
        private bool m_OperationButtonsEnabled;
        /// <summary>
        /// 当前预览的媒体元素
        /// </summary>
        private MediaElement m_CurrentElement;

        #endregion

        /// <summary>
        /// 初始化 CommonControls.Picture.PictureListPreviewBox 类的新实例
        /// </summary>
        public PictureListPreviewBox()
        {
            // InitializeComponent must run first because it creates the page buttons whose tooltip
            // text SetPreviewButtonToolTips assigns.
            InitializeComponent();
            SetPreviewButtonToolTips();
        }

        /// <summary>
        /// 获取或设置是否显示带操作按钮的预览
        /// </summary>
        public bool OperationButtonsEnabled
        {
            get
            {
                return m_OperationButtonsEnabled;
            }
            set
            {
                // The stored value is read only when a loaded bitmap is shown in
                // UpdateDisplayElement(Bitmap, MediaElement), so changing it does not alter the
                // buttons of the picture already on screen.
                if (m_OperationButtonsEnabled == value)
                {
                    return;
                }
                m_OperationButtonsEnabled = value;
            }
        }

        /// <summary>
        /// 初始化图像加载的后台工作线程
        /// </summary>
        private void InitializeImageLoadingWorker()
        {
            // Reached only from UpdateDisplayElement() after the field has been found null, so
            // each new worker gets its two handlers attached once.
            if (m_ImageLoadingWorker == null)
            {
                m_ImageLoadingWorker = new BackgroundWorker();
            }
            // Cancellation support is needed because UpdateDisplayElement() calls CancelAsync on a
            // busy worker when another element is requested.
            m_ImageLoadingWorker.WorkerReportsProgress = true;
            m_ImageLoadingWorker.WorkerSupportsCancellation = true;
            m_ImageLoadingWorker.DoWork += m_ImageLoadingWorker_DoWork;
            m_ImageLoadingWorker.RunWorkerCompleted += m_ImageLoadingWorker_RunWorkerCompleted;
        }
        /// <summary>
        /// 反初始化图像加载的后台工作线程
        /// </summary>
        private void UninitializeImageLoadingWorker()
        {
            if (m_ImageLoadingWorker == null)
            {
                return;
            }
            // Unhooking before dropping the reference means a cancelled worker that still finishes
            // can no longer push its result into this control, so a late load for an old element
            // cannot overwrite the newer one.
            m_ImageLoadingWorker.DoWork -= m_ImageLoadingWorker_DoWork;
            m_ImageLoadingWorker.RunWorkerCompleted -= m_ImageLoadingWorker_RunWorkerCompleted;
            m_ImageLoadingWorker = null;
        }
        /// <summary>
        /// 加载图片
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void m_ImageLoadingWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            MediaElement mediaElement = e.Argument as MediaElement;
            // The request is dropped when the element passed in is no longer the one at the
            // current index, e.g. the user stepped from element 2 to 3 before this ran; e.Result
            // is null, so the completed handler does nothing.
            if (mediaElement == null || mediaElement != m_MediaElementCollection[m_MediaElementCollectionIndex])
            {
                // m_CurrentElement is written on the worker thread; UpdateDisplayElement uses the
                // element carried in the result instead.
                m_CurrentElement = null;
                e.Result = null;
                return;
            }
            m_CurrentElement = mediaElement;
            try
            {
                // With Resolution 1200 or above the element's existing Thumbnail becomes the
                // preview; below that, e.g. 600, the bitmap returned by GetEditedBitmap is used
                // instead.
                if (mediaElement.Resolution >= 1200)
                {
                    BitmapAndParentElement bitmapAndParentElement = default(BitmapAndParentElement);
                    bitmapAndParentElement.previewBitmap = mediaElement.Thumbnail;
                    bitmapAndParentElement.parentElement = mediaElement;
                    e.Result = bitmapAndParentElement;
                }
                else
                {
                    Bitmap previewBitmap = (mediaElement as Image).GetEditedBitmap();
                    BitmapAndParentElement bitmapAndParentElement = default(BitmapAndParentElement);
                    bitmapAndParentElement.previewBitmap = previewBitmap;
                    bitmapAndParentElement.parentElement = mediaElement;
                    e.Result = bitmapAndParentElement;
                }              

                // Once the preview bitmap has been obtained, the original bitmap of an unedited
                // image is released; edited images keep theirs.
                if (!(mediaElement as Image).IsEdited)
                {
                    (mediaElement as Image).ReleaseOriginalBitmap();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an element that is not an Image, is logged rather than
                // thrown; e.Result keeps whatever was assigned before the failure, and a null
                // result makes the completed handler skip the update.
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
        }
        /// <summary>
        /// 更新显示的图片
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">事件参数</param>
        private void m_ImageLoadingWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // 如果操作被中断或没有加载结果，返回
            if (e.Cancelled || e.Result == null)
            {
                return;
            }
            // Unpacks the bitmap together with the element it was loaded for and hands both to
            // UpdateDisplayElement, then repaints the preview box.
            lock (m_ObjectLock)
            {
                BitmapAndParentElement bitmapAndpe = (BitmapAndParentElement)e.Result;
                UpdateDisplayElement(bitmapAndpe.previewBitmap, bitmapAndpe.parentElement);
                m_PicturePreviewBox.Refresh();
            }
        }

        /// <summary>
        /// 设置预览的图片列表
        /// </summary>
        /// <param name="imageList">预览的图片列表</param>
        /// <param name="displayImageIndex">要显示的图片索引</param>
        public void SetImageList(List<Image> imageList, int displayImageIndex)
        {
            // Calls from other threads are posted with BeginInvoke and return at once, so the new
            // list is applied later on the UI thread, not before this call returns.
            if (InvokeRequired)
            {
                MethodInvoker method = () => SetImageList(imageList, displayImageIndex);
                BeginInvoke(method);
                return;
            }

            // The caller's list is copied into m_ImageList, so later changes to that list do not
            // change what is previewed.
            lock (m_ObjectLock)
            {
                // 保存图片列表
                m_ImageList.Clear();
                if (imageList != null)
                {
                    m_ImageList.Capacity = imageList.Count;
                    m_ImageList.AddRange(imageList);
                }

                // 计算图片编号
                if (displayImageIndex < 0)
                {
                    // Clamping, e.g. with 3 images: -5 gives 0, 7 gives 2, 1 stays 1; with an
                    // empty list both -5 and 7 give -1, which UpdateDisplayImage treats as nothing
                    // to show.
                    m_PictureIndex = (m_ImageList.Count == 0) ? -1 : 0;
                }
                else if (displayImageIndex >= m_ImageList.Count)
                {
                    m_PictureIndex = m_ImageList.Count - 1;
                }
                else
                {
                    m_PictureIndex = displayImageIndex;
                }
                // 更新显示
                UpdateDisplayImage();
                UpdateNavigateButtonState();
            }
        }
        /// <summary>
        /// 设置预览的媒体集合
        /// </summary>
        /// <param name="mediaCollection">预览的媒体集合</param>
        /// <param name="displayMediaCollectionIndex">要显示的媒体集合索引</param>
        public void SetMediaElementCollection(IMediaElementCollection mediaCollection, int displayMediaCollectionIndex)
        {
            if (InvokeRequired)
            {
                MethodInvoker method = () => SetMediaElementCollection(mediaCollection, displayMediaCollectionIndex);
                BeginInvoke(method);
                return;
            }

            lock (m_ObjectLock)
            {
                // 保存图片集合               
                m_MediaElementCollection = mediaCollection;

                // 计算媒体集合编号
                if (displayMediaCollectionIndex < 0)
                {
                    // mediaCollection must not be null here since its Count is read at once.
                    // Clamping matches SetImageList: with 4 elements -1 gives 0 and 9 gives 3; an
                    // empty collection gives -1, which clears the preview.
                    m_MediaElementCollectionIndex = (m_MediaElementCollection.Count == 0) ? -1 : 0;
                }
                else if (displayMediaCollectionIndex >= m_MediaElementCollection.Count)
                {
                    m_MediaElementCollectionIndex = m_MediaElementCollection.Count - 1;
                }
                else
                {
                    m_MediaElementCollectionIndex = displayMediaCollectionIndex;
                }
                // 更新显示
                UpdateDisplayElement();
                UpdateElementsNavigateButtonState();
            }
        }

        /// <summary>
        /// 设置显示图片
        /// </summary>
        /// <param name="displayImageIndex">要显示的图片的序号</param>
        public void SetImageIndex(int displayImageIndex)
        {
            if (InvokeRequired)
            {
                MethodInvoker method = () => SetImageIndex(displayImageIndex);
                BeginInvoke(method);
                return;
            }

            lock (m_ObjectLock)
            {
                // Out-of-range indices are ignored and leave the current picture on screen; unlike
                // SetImageList, no clamping is done.
                if ((displayImageIndex < 0) || (displayImageIndex >= m_ImageList.Count))
                {
                    return;
                }

                m_PictureIndex = displayImageIndex;
                UpdateDisplayImage();
                UpdateNavigateButtonState();
            }
        }
        /// <summary>
        /// 设置显示的媒体集合
        /// </summary>
        /// <param name="displayMediaCollectionIndex">要显示的媒体集合的序号</param>
        public void SetMediaElementIndex(int displayMediaCollectionIndex)
        {
            if (InvokeRequired)
            {
                MethodInvoker method = () => SetMediaElementIndex(displayMediaCollectionIndex);
                BeginInvoke(method);
                return;
            }

            lock (m_ObjectLock)
            {
                // Out-of-range indices are ignored without clamping; a collection must already
                // have been set, because its Count is read.
                if ((displayMediaCollectionIndex < 0) || (displayMediaCollectionIndex >= m_MediaElementCollection.Count))
                {
                    return;
                }

                m_MediaElementCollectionIndex = displayMediaCollectionIndex;
                UpdateDisplayElement();
                UpdateElementsNavigateButtonState();
            }
        }

        /// <summary>
        /// 获取或设置媒体集合的预览是否刷新
        /// </summary>
        public bool RefreshPreviewMediaElement
        {
            get
            {
                return m_RefreshPreviewMediaElement;
            }
            set
            {
                if (value == m_RefreshPreviewMediaElement)
                {
                    return;
                }
                m_RefreshPreviewMediaElement = value;
            }
        }

        /// <summary>
        /// 设置预览按钮的提示信息
        /// </summary>
        private void SetPreviewButtonToolTips()
        {            
            m_NextPageButton.TooltipText = Resources.ToolTipNextPage;
            m_PreviousPageButton.TooltipText = Resources.ToolTipPreviousPage;
        }

        /// <summary>
        /// 更新显示的图片
        /// </summary>
        private void UpdateDisplayImage()
        {
            // Image-list mode loads on the UI thread: GetBitmap is called synchronously, and if it
            // throws, the error is logged and the preview is cleared because editedBitmap stays
            // null.
            if (InvokeRequired)
            {
                MethodInvoker method = () => UpdateDisplayImage();
                BeginInvoke(method);
                return;
            }

            lock (m_ObjectLock)
            {
                // 预览图片为空，返回
                if ((m_PictureIndex < 0) || (m_PictureIndex >= m_ImageList.Count))
                {
                    // An index of -1 (empty list) or one past the end clears the preview box.
                    m_PicturePreviewBox.Image = null;
                    return;
                }

                // 获取要显示的图片
                Image previewImage = m_ImageList[m_PictureIndex];
                Bitmap editedBitmap = null;

                try
                {
                    editedBitmap = previewImage.GetBitmap();
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogLevel.Error, this);
                }
                // 预览图片
                m_CurrentBitmap = editedBitmap;
                m_PicturePreviewBox.Image = m_CurrentBitmap;
            }
        }
        /// <summary>
        /// 更新显示的媒体集合
        /// </summary>       
        /// <param name="updateImage">更新的图像</param>
        /// <param name="parentElement">更新的图像对应的元素</param>
        private void UpdateDisplayElement(Bitmap updateImage, MediaElement parentElement)
        {
            if (InvokeRequired)
            {
                MethodInvoker method = () => UpdateDisplayElement(updateImage, parentElement);
                BeginInvoke(method);
                return;
            }

            lock (m_ObjectLock)
            {
                // 预览图片为空，返回
                if (updateImage != null && m_MediaElementCollection.Count > 0)
                {
                    // The previous bitmap is disposed only when it was loaded for the element
                    // shown just before, that element is unedited, and the bitmap is not that
                    // element's Thumbnail, so an element's own thumbnail is never disposed here.
                    if (m_CurrentBitmap != null && m_PreMediaElement != null && !(m_PreMediaElement as Image).IsEdited && m_PreMediaElement == m_CurrentBitmapParentElement && m_CurrentBitmap != m_CurrentBitmapParentElement.Thumbnail)
                    {
                        m_CurrentBitmap.Dispose();
                        m_CurrentBitmap = null;
                    }
                    // 预览图片
                    m_CurrentBitmap = updateImage;
                    m_CurrentBitmapParentElement = parentElement;
                    m_PicturePreviewBox.Image = updateImage;
                    // SaveImageInfo comes from parentElement, the element the loaded bitmap
                    // belongs to.
                    m_PicturePreviewBox.SaveImageInfo = (parentElement as Image).SaveImageInfo;
                    // Operation buttons become usable only once a loaded bitmap replaces the
                    // thumbnail; UpdateDisplayElement() turns them off while loading.
                    m_PicturePreviewBox.OperationButtonsEnable = m_OperationButtonsEnabled;
                }
                // Recorded even when updateImage is null, so the same-element check in
                // UpdateDisplayElement() compares against the element the last finished load was
                // for.
                m_PreMediaElement = parentElement;
            }
        }
        /// <summary>
        /// 更新显示的媒体集合
        /// </summary>
        private void UpdateDisplayElement()
        {
            if (InvokeRequired)
            {
                MethodInvoker method = () => UpdateDisplayElement();
                BeginInvoke(method);
                return;
            }

            lock (m_ObjectLock)
            {
                // 预览图片为空，返回
                if ((m_MediaElementCollectionIndex < 0) || (m_MediaElementCollectionIndex >= m_MediaElementCollection.Count))
                {
                    // An index of -1 or past the end clears the image, the save info and the
                    // buttons, and forgets the previous element, so the next valid index is loaded
                    // rather than skipped.
                    m_PicturePreviewBox.Image = null;
                    m_PicturePreviewBox.SaveImageInfo = null;
                    m_PicturePreviewBox.OperationButtonsEnable = false;
                    m_PreMediaElement = null;
                    m_PicturePreviewBox.Refresh();
                    return;
                }
                // When RefreshPreviewMediaElement is false and the element is the one last
                // previewed, the reload is skipped once and the flag is set to true, so any later
                // request for that same element does reload it.
                if (!m_RefreshPreviewMediaElement && m_PreMediaElement == m_MediaElementCollection[m_MediaElementCollectionIndex])
                {
                    m_RefreshPreviewMediaElement = true;
                    return;
                }
                // 预览图片
                m_PicturePreviewBox.Image = m_MediaElementCollection[m_MediaElementCollectionIndex].Thumbnail;
                m_PicturePreviewBox.SizeMode = PreviewSizeMode.ZoomAndShrink;
                m_PicturePreviewBox.SaveImageInfo = (m_MediaElementCollection[m_MediaElementCollectionIndex] as Image).SaveImageInfo;
                m_PicturePreviewBox.OperationButtonsEnable = false;                
                // A load still running for a former element is cancelled and its worker detached,
                // so a fresh worker carries the new request; an idle worker is reused.
                if (m_ImageLoadingWorker != null && m_ImageLoadingWorker.IsBusy)
                {
                    m_ImageLoadingWorker.CancelAsync();
                    UninitializeImageLoadingWorker();
                }
                if (m_ImageLoadingWorker == null)
                {
                    InitializeImageLoadingWorker();
                }
                // The element itself is the argument, so DoWork can check that it is still the
                // current one before loading.
                m_ImageLoadingWorker.RunWorkerAsync(m_MediaElementCollection[m_MediaElementCollectionIndex]);
            }
        }
        /// <summary>
        /// 更新导航按钮状态
        /// </summary>
        private void UpdateNavigateButtonState()
        {
            if (InvokeRequired)
            {
                MethodInvoker method = () => UpdateNavigateButtonState();
                BeginInvoke(method);
                return;
            }

            // 更新页号
            m_PageMarkLabel.Text = string.Format(Resources.PreviewPageMarkLabelText,
                m_PictureIndex + 1, m_ImageList.Count);

            // 更新导航按钮的可用状态
            m_NextPageButton.Enabled = (m_PictureIndex >= 0) && (m_PictureIndex < m_ImageList.Count - 1);
            // The label shows index+1 and count, e.g. index 0 of 3 gives 1 and 3, and an empty
            // list gives 0 and 0. With 3 images, index 0 enables only Next, index 2 only Previous,
            // and index -1 disables both.
            m_PreviousPageButton.Enabled = (m_PictureIndex > 0) && (m_PictureIndex < m_ImageList.Count);
        }
        /// <summary>
        /// 更新导航按钮状态
        /// </summary>
        private void UpdateElementsNavigateButtonState()
        {
            if (InvokeRequired)
            {
                MethodInvoker method = () => UpdateElementsNavigateButtonState();
                BeginInvoke(method);
                return;
            }

            // 更新页号
            m_PageMarkLabel.Text = string.Format(Resources.PreviewPageMarkLabelText,
                m_MediaElementCollectionIndex + 1, m_MediaElementCollection.Count);

            // 更新导航按钮的可用状态
            m_NextPageButton.Enabled = (m_MediaElementCollectionIndex >= 0) && (m_MediaElementCollectionIndex < m_MediaElementCollection.Count - 1);
            // Same rules over the media collection, e.g. with 1 element both buttons are disabled;
            // the collection must be set because its Count is read.
            m_PreviousPageButton.Enabled = (m_MediaElementCollectionIndex > 0) && (m_MediaElementCollectionIndex < m_MediaElementCollection.Count);
        }

        /// <summary>
        /// 预览前一个图片
        /// </summary>
        private void PreviousPicture()
        {
            // The lock is re-entrant, so SetImageIndex can take it again on the same thread; off
            // the UI thread SetImageIndex posts itself instead.
            lock (m_ObjectLock)
            {
                // At the first picture there is nothing earlier; with an empty list the index is
                // -1, so this falls through and SetImageIndex ignores -2.
                if (m_PictureIndex == 0)
                {
                    return;
                }

                SetImageIndex(m_PictureIndex - 1);
                UpdateNavigateButtonState();
            }
        }
        /// <summary>
        /// 预览前一个媒体元素
        /// </summary>
        private void PreviousElement()
        {
            lock (m_ObjectLock)
            {
                // At index 0 nothing happens; at -1 the call falls through and
                // SetMediaElementIndex rejects -2.
                if (m_MediaElementCollectionIndex == 0)
                {
                    return;
                }

                SetMediaElementIndex(m_MediaElementCollectionIndex - 1);
                UpdateElementsNavigateButtonState();
            }
        }
        /// <summary>
        /// 预览后一个图片
        /// </summary>
        private void NextPicture()
        {
            lock (m_ObjectLock)
            {
                // At the last picture nothing happens; with an empty list -1 equals Count-1, so
                // the call returns here.
                if (m_PictureIndex == m_ImageList.Count - 1)
                {
                    return;
                }

                SetImageIndex(m_PictureIndex + 1);
                UpdateNavigateButtonState();
            }
        }
        /// <summary>
        /// 预览后一个媒体元素
        /// </summary>
        private void NextElement()
        {
            lock (m_ObjectLock)
            {
                // At the last element nothing happens; with an empty collection -1 equals Count-1,
                // so the call returns here.
                if (m_MediaElementCollectionIndex == m_MediaElementCollection.Count - 1)
                {
                    return;
                }

                SetMediaElementIndex(m_MediaElementCollectionIndex + 1);
                UpdateElementsNavigateButtonState();
            }
        }

        #region Events

        /// <summary>
        /// 预览前一页
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">事件参数</param>
        private void m_PreviousPageButton_Click(object sender, EventArgs e)
        {
            // The page buttons step through the media collection, or the image list when no
            // collection is set.
            if (m_MediaElementCollection == null)
            {
                PreviousPicture();
                return;
            }
            PreviousElement();
        }
        /// <summary>
        /// 预览后一页
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">事件参数</param>
        private void m_NextPageButton_Click(object sender, EventArgs e)
        {
            // Same mode choice as the previous-page button.
            if (m_MediaElementCollection == null)
            {
                NextPicture();
                return;
            }
            NextElement();
        }

        #endregion         
    }
}
