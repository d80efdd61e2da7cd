/*
 * Cycles a PictureBox through the images in its Images list on a timer, between calls to Start and
 * Stop.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.LorsaTix.UI
{
	public class AnimatedPictureBox : PictureBox
	{
		private Timer m_timer;
		private int m_iCurrentImage;
		private ArrayList m_arraylistImages;

		public AnimatedPictureBox()
		{
			m_arraylistImages = new ArrayList();

			m_timer = new Timer();
			// Integer division gives 33 ms, about 30 frames a second.
			m_timer.Interval = 1000 / 30;
			m_timer.Tick += new EventHandler(m_timer_Tick);
		}

		public ArrayList Images
		{
			get
			{
				return m_arraylistImages;
			}
		}

		private void m_timer_Tick(object sender, EventArgs e)
		{
			if (m_arraylistImages == null || m_arraylistImages.Count == 0)
			{
				return;
			}
			// Wrapping before indexing keeps the index valid if the list shrank between ticks, and
			// the post-increment moves on to the next frame.
			m_iCurrentImage %= m_arraylistImages.Count;
			Image = m_arraylistImages[m_iCurrentImage++] as Image;
		}

		public void Start()
		{
			m_iCurrentImage = 0;
			m_timer.Start();
		}

		public void Stop()
		{
			m_timer.Stop();
		}
	}
}
