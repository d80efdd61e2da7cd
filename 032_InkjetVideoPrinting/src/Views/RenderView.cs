/*
 * Shows the preview model's frames inside this control. When the model's document does not need a
 * refresh, the document draws into this control's window and the view only forwards its size.
 * Otherwise it paints the still frame scaled to fit and centred on black. SetModel links the
 * model's RenderStillFrame event to Refresh and gives the model this control's handle and size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Inkjet.VideoPrinting.Views
{
    /// <summary>
    /// Render view for showing image.
    /// </summary>
    [ToolboxItem(true)]
    public class RenderView : Control
    {
        private PlaybackPreviewViewModel m_model;
        public RenderView()
        {
            InitializeComponent();

            this.TabStop = false;

            // With Opaque the background is not erased, which is why OnPaint fills the control
            // black before drawing the image.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.Opaque, true);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Resizes are forwarded here only while the document draws directly; in the other case
            // ResizeRedraw triggers OnPaint, which forwards the size itself.
            if ((m_model != null) && (m_model.PlaybackDocument != null) && (m_model.PlaybackDocument.NeedRefresh == false) && (e != null))
            {
                m_model.ResizePlayback(this.Size);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Returning before base.OnPaint and any drawing keeps this control from painting over
            // the video the document renders into its window.
            if ((m_model != null) && (m_model.PlaybackDocument != null) && (m_model.PlaybackDocument.NeedRefresh == false))
            {
                if (m_model != null && e != null)
                    m_model.ResizePlayback(this.Size);

                return;
            }
            base.OnPaint(e);

            try
            {
                if (m_model != null && e != null)
                    m_model.ResizePlayback(this.Size);

                // A still frame is drawn only when the model is not playing.
                if (m_model.IsPlaying == false)
                {

                    Bitmap paintBitmap = (Bitmap)m_model.CurrentShowFrame;

                    if (paintBitmap != null)
                    {
                        SizeF imageSize = new SizeF(paintBitmap.Width, paintBitmap.Height);
                        SizeF pictureBoxSize = new SizeF(this.Size.Width, this.Size.Height);
                        SizeF zoomRatio = SizeF.Empty;
                        Rectangle ImageDisplayRect = GetImageDisplaySize(imageSize, pictureBoxSize, out zoomRatio);

                        // fill backgroud
                        e.Graphics.FillRectangle(Brushes.Black, new Rectangle(Point.Empty, this.Size));
                        // draw the image, allowing winforms to handle interpolation and scaling
                        e.Graphics.DrawImage(paintBitmap, ImageDisplayRect);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Scales by the smaller of the two ratios so the whole image fits, then centres it.
        /// Example: a 1920x1080 image in an 800x600 control gives ratios 0.5556 and 0.4167, so
        /// 0.4167 is used, the display size is 800x450 and the rectangle is (0, 75, 800, 450).
        /// </summary>
        private Rectangle GetImageDisplaySize(SizeF imageSize, SizeF pictureBoxSize, out SizeF zoomRatio)
        {
            float heightRatio = pictureBoxSize.Height / imageSize.Height;
            float widthRatio = pictureBoxSize.Width / imageSize.Width;

            //计算缩放比例
            float minZoomRatio = heightRatio < widthRatio ? heightRatio : widthRatio;

            //按比例计算图片显示宽高，Math.Round：四舍六入，结果为双浮点精度
            int imageDisplayWidth = (int)Math.Round(imageSize.Width * minZoomRatio);
            int imageDisplayHeight = (int)Math.Round(imageSize.Height * minZoomRatio);

            //返回缩放比例
            zoomRatio = new SizeF(imageDisplayWidth / imageSize.Width, imageDisplayHeight / imageSize.Height);

            //显示位置（小于0时图片最右/下位置，大于0时图片最左/上位置）

            Rectangle imageDisplayRect = new Rectangle((int)((pictureBoxSize.Width - imageDisplayWidth) / 2),
                                                        (int)((pictureBoxSize.Height - imageDisplayHeight) / 2),
                                                        imageDisplayWidth, imageDisplayHeight);
            return imageDisplayRect;
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Refresh repaints at once rather than just invalidating.
            this.Refresh();
        }


        public void SetModel(PlaybackPreviewViewModel model)
        {
            if (m_model != model)
            {
                if (null != m_model)
                {
                    // Detaching from the old model stops it from refreshing this view after a
                    // swap.
                    m_model.RenderStillFrame -= m_model_RenderStillFrame;
                }

                m_model = model;
                // Subscribes only when a model is given; null detaches the current model.
                if (m_model != null)
                    m_model.RenderStillFrame += m_model_RenderStillFrame;

                // Repaints at once only when the new model already holds a frame.
                if (m_model != null && m_model.CurrentShowFrame != null)
                {
                    this.Refresh();
                }
            }
            // Runs even when the same model is passed again, so the handle and size are sent again
            // on every call; reading Handle creates the window handle if it does not yet exist.
            try
            {
                if (m_model != null)
                {
                    m_model.VideoScreen = this.Handle;
                    m_model.ResizePlayback(this.Size);
                }
            }
            catch(Exception)
            {
            }
        }
        

        void m_model_RenderStillFrame(object sender, EventArgs e)
        {
            // Each RenderStillFrame from the model repaints the control synchronously.
            this.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RenderView
            // 
            this.ResumeLayout(false);

        }
        #endregion
    }
}
