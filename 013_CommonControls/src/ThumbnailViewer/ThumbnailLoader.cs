using System;
using System.ComponentModel;
using System.Collections;
using System.Threading;

using Inkjet.Utilities;

namespace CommonControls.ThumbnailViewer
{
  /// <summary>
  /// This class is used internal by thumbnail view components to load thumbnails asynchronously.
  /// There's no real need to use it directly in application code. It is an internal class to 
  /// thumbnail view controls which will load the thumbnails in background thread aynchronously.
  /// This is to avoid the response delays in the source list while the thumbnail images are loading. 
  /// Because the loading can be a bit time consuming, we don't want to wait for all the images be 
  /// loaded while the UI is locked away. Using this internal class,we have resolved such problem.
  /// </summary>
  /// <example>
  /// There is no need for any explicitly usage of this class. It's mainly used inside ThumbnailViewer controls.
  /// </example>
  public class ThumbnailLoader : IDisposable
  {
    /// <summary>
    /// The owning view supplies the item list, thumbnail size, async flag and the callbacks for
    /// updates and completion.
    /// </summary>
    private readonly ThumbnailViewBase m_Owner;
    private bool m_Disposed;

    /// <summary>
    /// Used as a set: only the keys matter, and the loader stops once its count equals the owner's
    /// item count.
    /// </summary>
    private readonly IDictionary m_LoadedItemList = new Hashtable();
    private readonly Inkjet.Utilities.BackgroundWorker m_LoaderWorker = new Inkjet.Utilities.BackgroundWorker();
    /// <summary>
    /// Starts signalled so the loader runs at once; Pause resets it and the worker blocks in
    /// WaitOne until Start sets it again.
    /// </summary>
    private readonly ManualResetEvent m_PauseEvent = new ManualResetEvent(true); // true: singled state
    private readonly object m_ObjectLock = new object();
    /// <summary>
    /// Index of the next item the worker visits; -1 until the first Start, which resets it to 0.
    /// </summary>
    private int m_CurrentLoadingIndex = -1;
    
    public ThumbnailLoader(ThumbnailViewBase owner)
    {
      if (owner == null)
      {
        throw new ArgumentNullException("owner");
      }

      m_Owner = owner;
      SubscribeItemListEvents();
      InitializeBackgroundWorker();
    }

    /// <summary>
    /// A call while the worker is busy keeps the current index and only resumes a paused loader.
    /// </summary>
    public void Start() 
    {
      lock(m_ObjectLock)
      {
        // start a new background thread to load the images
        if(!m_LoaderWorker.IsBusy)
        {
          m_CurrentLoadingIndex = 0;
          m_LoaderWorker.RunWorkerAsync();
        }

        // signal the loader thread to start running
        m_PauseEvent.Set();
      }
    }

    public void Pause() 
    {
      lock(m_ObjectLock)
      {
        // block the loader thread by resetting the pause event to nonsignal state
        m_PauseEvent.Reset();
      }
    }

    /// <summary>
    /// Cancellation is requested before the lock is taken, because the worker takes the same lock
    /// on each pass.
    /// </summary>
    public void Stop() 
    {
      // release a paused worker so it can observe the cancellation request
      m_PauseEvent.Set();

      if(m_LoaderWorker != null)
      {
        // Sent cancelling request to the background thread, if any
        m_LoaderWorker.CancelSync();
      }

      lock(m_ObjectLock)
      {
        // Clearing the loaded set means a later Start walks every item again, though items with
        // ThumbnailLoaded set are not reloaded.
        m_LoadedItemList.Clear();
        m_CurrentLoadingIndex = 0;
      }
    }

    /// <summary>
    /// Indexes outside 0..Count-1 are ignored. A running worker picks up the new index on its next
    /// item, so visible items can be loaded first.
    /// </summary>
    public void SetLoadPosition(int itemIndex) 
    {
      lock(m_ObjectLock)
      {
        int count = m_Owner.Items.Count;
        if (itemIndex < 0 || itemIndex >= count)
        {
          return;
        }

        m_CurrentLoadingIndex = itemIndex;
        // Start is called while the lock is held; this works because Monitor locks are reentrant.
        if (m_Owner.AsyncThumbnailLoading && !m_LoaderWorker.IsBusy)
        {
          Start();
        }
      }
    }

    #region Private methods

    private void SubscribeItemListEvents()
    {
      m_Owner.Items.ItemsAdded += new EventHandler<ItemsEventArgs>(Items_ItemsAdded);
      m_Owner.Items.ItemsRemoved += new EventHandler<ItemsEventArgs>(Items_ItemsRemoved);
    }

    private void UnsubscribeItemListEvents()
    {
      m_Owner.Items.ItemsAdded -= new EventHandler<ItemsEventArgs>(Items_ItemsAdded);
      m_Owner.Items.ItemsRemoved -= new EventHandler<ItemsEventArgs>(Items_ItemsRemoved);
    }

    private void InitializeBackgroundWorker()
    {
      m_LoaderWorker.WorkerSupportsCancellation = true;
      m_LoaderWorker.DoWork += new DoWorkEventHandler(m_LoaderWorker_DoWork);
      m_LoaderWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_LoaderWorker_RunWorkerCompleted);
    }
    
    /// <summary>
    /// Items that already hold a thumbnail count as loaded. With synchronous loading every new item
    /// counts as loaded, so the worker has nothing to wait for.
    /// </summary>
    private void Items_ItemsAdded(object sender, ItemsEventArgs e)
    {
      lock(m_ObjectLock)
      {
        foreach(ThumbnailItem item in e.Items)
        {
          if(item != null && item.ThumbnailLoaded)
          {
            m_LoadedItemList[item] = 0;
          }
        }
        
        if(!m_Owner.AsyncThumbnailLoading)
        {
          foreach(ThumbnailItem item in e.Items)
          {
            if (item != null) 
            {
              m_LoadedItemList[item] = 0;
            }
          }
        }
        else
        {
          Start();
        }
      }
    }

    /// <summary>
    /// Every removed item that is in the set is taken out of it, so its count can still match the
    /// owner's.
    /// </summary>
    private void Items_ItemsRemoved(object sender, ItemsEventArgs e)
    {
      if(e == null || e.Items == null || e.Items.Count == 0)
      {
        return;
      }

      lock(m_ObjectLock)
      { 
        foreach(ThumbnailItem item in e.Items)
        {
          if(item != null && m_LoadedItemList.Contains(item))
          {
            m_LoadedItemList.Remove(item);
          }
        }
      }
    }

    /// <summary>
    /// Walks the items from the current index to the end, then starts over at 0 until every item is
    /// in the loaded set. Cancellation is checked before and after each load.
    /// </summary>
    private void m_LoaderWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      for(; ; )
      {
        lock(m_ObjectLock)
        {
          // check if canceling has been requested by the UI thread while we're processing
          if(m_LoaderWorker.CancellationPending)
          {
            return;
          }

          // Checked before the walk so an empty or fully loaded list ends the worker at once.
          if(m_LoadedItemList.Count == m_Owner.Items.Count)
          {
            break;
          }
        }

        for(; ; )
        {
          int i;
          // The index is read once per step, so a SetLoadPosition call during a load redirects the
          // walk rather than being overwritten by the increment.
          lock(m_ObjectLock)
          {
            i = m_CurrentLoadingIndex;
          }

          // check if canceling has been requested by the UI thread while we're processing
          if(m_LoaderWorker.CancellationPending)
          {
            return;
          }

          // Test if we're supposed to pause
          m_PauseEvent.WaitOne();

          ThumbnailItem item;
          // The item list's own SyncRoot guards the count check and indexer together, so removals
          // from other threads cannot cause an out-of-range read.
          lock (m_Owner.Items.SyncRoot)
          {
            if (i >= m_Owner.Items.Count)
            {
              break;
            }
            item = m_Owner.Items[i];
          }

          // Only load the image if it hasn't been loaded before.
          if(!item.ThumbnailLoaded)
          {
            // Any exception from one item is swallowed so it does not end the whole loading pass.
            // The item is still marked as loaded and is not retried.
            try
            {
              item.LoadThumbnail(m_Owner.ThumbnailSize);
              m_Owner.OnItemThumbnailUpdated(item);   
            }
            catch(Exception)
            {
            }
          }

          lock(m_ObjectLock)
          {
            m_LoadedItemList[item] = 0;  // mark it as loaded.
          }

          // Test if we're supposed to pause           
          m_PauseEvent.WaitOne();

          // check if canceling has been requested by the UI thread while we're processing
          if(m_LoaderWorker.CancellationPending)
          {
            return;
          }

          // if current index changed in the process of thumbnail loading, then don't increase it 
          if(i == m_CurrentLoadingIndex)
          {
            m_CurrentLoadingIndex++;
          }
        }

        lock(m_ObjectLock)
        {
          if(m_LoaderWorker.CancellationPending)
          {
            return;
          }

          if(m_LoadedItemList.Count == m_Owner.Items.Count)
          {
            break;
          }

          // start over from the first item to pick up the ones not loaded yet
          m_CurrentLoadingIndex = 0;
        }
      }
    }

    /// <summary>
    /// A cancelled run raises no completion event.
    /// </summary>
    private void m_LoaderWorker_RunWorkerCompleted(object  sender, RunWorkerCompletedEventArgs e) 
    {
      // only when the thread runs normally (not canceled)
      if(!m_LoaderWorker.CancellationPending)
      {
        // fire the LoadingCompleted event
        m_Owner.FireLoadingCompletedEvent();
      }
    }

    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      Dispose(true);
    }

    /// <summary>
    /// Managed cleanup runs only from Dispose; the finalizer touches nothing else, since the owner
    /// and worker may already be finalized.
    /// </summary>
    private void Dispose(bool disposing)
    {
      // If already disposed, don't attempt to dispose of instance again.
      if(m_Disposed)
      {
        return;
      }

      if(disposing)
      { 
        UnsubscribeItemListEvents();
        Stop();
      }
      // Mark control as'd been disposed now.
      m_Disposed = true;
    }

    ~ThumbnailLoader()
    {
      Dispose(false);         
    }

    #endregion
  }
}
