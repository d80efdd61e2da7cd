/*
 * A first-in, first-out buffer of VideoPlaybackFrame objects backed by a List. Every member takes
 * the same private lock, so threads can put frames at the back and take them from the front
 * without their calls interleaving.
 */
using System.Collections.Generic;

namespace Inkjet.VideoPrinting.VideoPlayback
{
    public class FrameBuffer
    {
        private readonly List<VideoPlaybackFrame> m_buffer;
        private readonly object m_obj = new object();
        
        /// <summary>
        /// size only sets the initial capacity; Put never rejects a frame, and the list grows past
        /// this size.
        /// </summary>
        public FrameBuffer(int size)
        {
            m_buffer = new List<VideoPlaybackFrame>(size);
        }

        public void Put(VideoPlaybackFrame frame)
        {
            lock (m_obj)
            {
                m_buffer.Add(frame);
            }
        }

        public VideoPlaybackFrame Get()
        {
            lock (m_obj)
            {
                if (m_buffer.Count > 0)
                {
                    VideoPlaybackFrame frame = m_buffer[0];
                    // RemoveAt(0) shifts all remaining frames forward, so its cost grows with the
                    // number of buffered frames.
                    m_buffer.RemoveAt(0);
                    return frame;
                }
                // An empty buffer returns null instead of throwing, so callers must check the
                // result.
                return null;
            }
        }

        public VideoPlaybackFrame Peek()
        {
            lock (m_obj)
            {
                if (m_buffer.Count > 0)
                {
                    return m_buffer[0];
                }
                return null;
            }
        }

        public void ClearAll()
        {
            lock (m_obj)
            {
                if (m_buffer.Count > 0)
                {
                    // The predicate accepts every frame, so all frames are removed.
                    m_buffer.RemoveAll(delegate(VideoPlaybackFrame frame) { return true; });
                }
            }
        }

        public int Size
        {
            get
            {
                lock (m_obj)
                {
                    // The count can be out of date as soon as the lock is released.
                    return m_buffer.Count;
                }
            }
        }

    }
}
