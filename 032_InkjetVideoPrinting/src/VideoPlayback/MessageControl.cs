/*
 * Receives application-defined window messages about MFPlayback state and applies them to the
 * model given to SetModel. A notify message carries the new PlayerState in WParam. Reaching
 * Player_Stopped reopens the video, seeks to 0 and refreshes the progress so playback can start
 * again. An error message carries a result code in WParam and forces Player_Stopped only from
 * Player_OpenPending or Player_Paused. Without a model both kinds are ignored, and every message
 * still goes on to base.WndProc.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Inkjet.Core.Media;
using Inkjet.Core.Media.VideoOperation;
using Inkjet.Diagnostics.Logging;
using Inkjet.VideoPrinting.Properties;

namespace Inkjet.VideoPrinting.VideoPlayback
{
    public class MessageControl : UserControl
    {
        private MFPlayback m_model;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        
        public MessageControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// WM_APP (0x8000) starts the Windows range for application-private messages. Notify and
        /// error use the first two values above it.
        /// </summary>
        static readonly uint WM_APP = 0x8000;
        static readonly uint WM_APP_NOTIFY = WM_APP + 1;
        static readonly uint WM_APP_ERROR = WM_APP + 2;
        static readonly uint WM_TIMER = 0x113;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_APP_NOTIFY)
            {
                PlayerState newState;
                newState = (PlayerState)m.WParam.ToInt32();
                if (m_model != null )
                {
                    m_model.State = newState;
                    if (newState == PlayerState.Player_Stopped)
                    {
                        //播放结束后视频会被关闭，这里再次打开
                        m_model.ReOpen();
                        m_model.Seek(0);
                        //这里要更新一下进度条
                        m_model.UpdateProgress(null);
                    }
                }
            }
            else if (m.Msg == WM_APP_ERROR)
            {
                int hr = m.WParam.ToInt32();
                // Other states are left unchanged by an error.
                if (m_model != null &&(m_model.State == PlayerState.Player_OpenPending || m_model.State == PlayerState.Player_Paused))
                {
                    m_model.State = PlayerState.Player_Stopped;
                }
            }
            base.WndProc(ref m);
        }


        //直接设置这个播放的类是MFPlayback
        public void SetModel(MFPlayback model)
        {
            // Replaces any earlier model. Passing null makes WndProc ignore notify and error
            // messages again.
            this.m_model = model;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // MessageControl
            // 
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
