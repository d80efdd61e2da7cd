/*
 * Serves video frame bitmaps from a static in-memory cache keyed by path, through the
 * element-source interface, with no transfer step. AddFrame stores a frame, GetBitmap looks it up
 * by MediaElement.Path, and OnDispose disposes all cached bitmaps together. Instance lazily
 * creates one shared object, and the cache is static, so every caller sees the same frames.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Inkjet.Core.Media
{
    public class VideoFrameElementSource : IElementSource
    {
        #region Variables

        static VideoFrameElementSource _sVideoFrameElementSource;

        /// <summary>
        /// Owns the cached Bitmaps. GetBitmap hands out these same objects, so they become unusable
        /// once OnDispose runs for any element.
        /// </summary>
        static readonly IDictionary<string, Bitmap> _frameBitmapCollection = new Dictionary<string, Bitmap>();

        #endregion

        #region Constructor

        private VideoFrameElementSource()
        {
        }

        #endregion

        #region IElementSource Members

        public bool IsTransferNeeded(MediaElement element)
        {
            return false;
        }

        public void Transfer(MediaElement element)
        {
        }

        public void BeginTransfer(MediaElement element, ITransferEventHandler eventHandler)
        {
            // Throws a plain Exception rather than TransferNeededException.
            throw new Exception("No need for Transfer.");
        }

        public void CancelTransfer(MediaElement element)
        {
        }

        public Bitmap GetBitmap(MediaElement element)
        {
            if (_frameBitmapCollection.ContainsKey(element.Path))
            {
                return _frameBitmapCollection[element.Path];
            }

            return null;
        }

        /// <summary>
        /// Ignores the element argument: every cached bitmap is disposed and the cache emptied,
        /// whichever element is passed.
        /// </summary>
        public void OnDispose(MediaElement element)
        {
            foreach (var frameBitmapCollectionItem in _frameBitmapCollection)
            {
                frameBitmapCollectionItem.Value.Dispose();
            }
            _frameBitmapCollection.Clear();
        }

        public bool Available(MediaElement element)
        {
            bool bRetVal = false;
            if (element != null)
            {
                // Checks only that a file exists at the path, not whether a frame is cached for
                // it, so this can be true while GetBitmap returns null.
                bRetVal = File.Exists(element.Path);
            }
            
            return bRetVal;
        }

        #endregion

        #region Public Methods

        public static VideoFrameElementSource Instance()
        {
            if (_sVideoFrameElementSource == null)
            {
                _sVideoFrameElementSource = new VideoFrameElementSource();
            }

            return _sVideoFrameElementSource;
        }

        public void AddFrame(VideoFrame frame)
        {
            // The first frame stored for a path wins; a later frame with the same path is neither
            // stored nor disposed here.
            if (!_frameBitmapCollection.ContainsKey(frame.Path))
            {
                _frameBitmapCollection.Add(frame.Path, frame.Frame);
            }
        }

        #endregion

    }

    /// <summary>
    /// Serializable exception; the protected constructor rebuilds it from serialized data.
    /// </summary>
    [Serializable]
    public class TransferNeededException : Exception
    {
        #region Constructor

        public TransferNeededException() 
            : base()
        { 
        }

        public TransferNeededException(string message) 
            : base(message)
        { 
        }

        public TransferNeededException(string message, Exception innerException) 
            : base(message, innerException)
        { 
        }

        protected TransferNeededException(System.Runtime.Serialization.SerializationInfo info, 
	                                      System.Runtime.Serialization.StreamingContext ctxt) 
                                          : base(info, ctxt)
        { 
        }

        #endregion
    }
}
