/*
 * Provides one shared MFPlayback object as both the playback control and the grab control. The
 * player and a message control are created on first access, on the thread of the "MainForm"
 * control. They are kept in static fields, so all factory instances share them until Dispose.
 * Support tries to open a URL and processes UI messages while it waits for the player to leave the
 * open-pending and paused states, stopping once timer.Peek() exceeds 15.
 */
using System;
using Inkjet.Core.Media.VideoOperation;
using System.Windows.Forms;
using Inkjet.Utilities;
using Inkjet.Core;

namespace Inkjet.VideoPrinting.VideoPlayback
{
    /// <summary>
    /// 基于MemoryFlow产品的视频操作工厂
    /// </summary>
    public class MFPlaybackFactory : IVideoOperatorFactory
    {
        /// <summary>
        /// These fields are static, so every factory instance shares one player and one message
        /// control.
        /// </summary>
        private static MFPlayback m_Playback;
        private static MessageControl m_MessageReceiver;

        /// <summary>
        /// 构造
        /// </summary>
        public MFPlaybackFactory()
        {
        }

        private MFPlayback Playback
        {
            get
            {
                if (m_Playback == null)
                {
                    Control mainControl = ServiceLocator.Current.GetService<Control>("MainForm");
                    // Creation runs on the main form's thread because the message control's window
                    // handle belongs to the thread that creates it.
                    MethodInvoker invoker = new MethodInvoker(() =>
                    {
                        m_Playback = new MFPlayback();
                        m_MessageReceiver = new MessageControl();
                        // CreateControl forces the window handle to exist, so the player can use
                        // it as its video screen.
                        m_MessageReceiver.CreateControl();
                        m_MessageReceiver.SetModel(m_Playback);
                        m_Playback.VideoScreen = m_MessageReceiver.Handle;
                    });

                    // If no "MainForm" control is registered, nothing is created and the property
                    // returns null.
                    if (mainControl != null)
                        mainControl.Invoke(invoker);
                }
                return m_Playback;
            }
        }

        /// <summary>
        /// 返回支持的播放操作类
        /// </summary>
        /// <returns></returns>
        public IPlaybackControl GetPlaybackControl()
        {
            return Playback;
        }

        /// <summary>
        /// 返回支持的视频抓取类
        /// </summary>
        /// <returns></returns>
        public IGrabControl GetGrabControl()
        {
            return Playback;
        }

        /// <summary>
        /// 是否支持这个url
        /// </summary>
        public bool Support(string videoURL)
        {
            bool support = false;
            if (!Available())
                return support;

            Playback.TryOpen(videoURL);
            HiPerfTimer timer = new HiPerfTimer();
            timer.Start();
            while (Playback.State == PlayerState.Player_OpenPending || Playback.State == PlayerState.Player_Paused)
            {
                // DoEvents keeps UI messages, including those sent to the message control, flowing
                // during this wait on the calling thread.
                System.Windows.Forms.Application.DoEvents();
                if (timer.Peek() > 15)
                {
                    timer.Stop();
                    break;
                }
            }

            // Started or Ready means the URL is supported; any other state, including one still
            // pending after the timeout, returns false.
            if (Playback.State == PlayerState.Player_Started || Playback.State == PlayerState.Player_Ready)
                support = true;

            return support;
        }

        /// <summary>
        /// 播放器是否可用
        /// </summary>
        public bool Available()
        {
            bool available = false;
            IntPtr videoScreen = Playback.VideoScreen;
            // Reading Playback creates the player on first use.
            available = Playback.Available;

            return available;
        }

        /// <summary>
        /// 销毁 
        /// </summary>
        public void Dispose()
        {
            if (m_Playback != null)
            {
                m_Playback.Dispose();
                // Clearing the static field makes the next access create a new player.
                m_Playback = null;
            }
        }
    }
}
