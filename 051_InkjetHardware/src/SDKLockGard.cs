/*
 * Holds an SDK lock for the lifetime of a guard object: the constructor locks the given SDK, and
 * Dispose unlocks it, with ComSDK getting timeout-aware calls. A static ManualResetEvent starts
 * signaled. It is reset whenever a guard locks and set whenever a locked guard is disposed, so
 * WaitOne blocks while a guard has it reset.
 */
using System;
using System.Threading;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Hardware
{
    /// <summary>
    /// Lock guard with RALL
    /// </summary>
    public sealed class SDKLockGard : IDisposable
    {
        private bool m_Locked;

        /// <summary>
        /// Shared by every guard instance and created in the signaled state.
        /// </summary>
        private static readonly ManualResetEvent m_LockSemaphore;

        private bool m_IsDisposed;

        private object m_SyncLockObject = new object();

        private IAiOSDK m_WorkingSDK;

        static SDKLockGard()
        {
            m_LockSemaphore = new ManualResetEvent(true);
        }

        /// <summary>
        /// Init the lock guard
        /// </summary>
        private void Init(bool tryUnlockIfFail, IAiOSDK sdk, uint timeout)
        {
            m_WorkingSDK = sdk;

            lock (m_SyncLockObject)
            {
                m_Locked = false;
                try
                {
                    if (sdk is ComSDK)
                    {
                        (sdk as ComSDK).Lock(tryUnlockIfFail, timeout);
                    }
                    else
                    {
                        sdk.Lock(tryUnlockIfFail);
                    }
                    // Reached only when Lock returns without throwing. A failed lock is logged and
                    // leaves Locked false, and Dispose then skips unlocking.
                    m_Locked = true;
                }
                catch (Exception ex)
                {
                    LoggerManager.Default.WriteException(ex, LogLevel.Warning, this);
                }

                if (m_Locked)
                {
                    m_LockSemaphore.Reset();
                }
            }
        }

        public SDKLockGard(bool tryUnlockIfFail, IAiOSDK sdk, uint timeout)
        {
            Init(tryUnlockIfFail, sdk, timeout);
        }

        /// <summary>
        /// Uses ComSDK.TimeOut as the timeout, even when sdk is not a ComSDK, in which case the
        /// timeout is not passed on.
        /// </summary>
        public SDKLockGard(bool tryUnlockIfFail, IAiOSDK sdk)
        {
            Init(tryUnlockIfFail, sdk, ComSDK.TimeOut);
        }

        ~SDKLockGard()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        void Dispose(bool disposing)
        {
            // Unlocks at most once, and only if the lock was taken. Unlock failures are logged,
            // and the event is still set.
            if (!m_IsDisposed && m_Locked)
            {
                lock (m_SyncLockObject)
                {
                    try
                    {
                        // ComSDK unlocks with ComSDK.TimeOutLong, and other SDKs unlock without a
                        // timeout.
                        if (m_WorkingSDK is ComSDK)
                        {
                            (m_WorkingSDK as ComSDK).Unlock(ComSDK.TimeOutLong);
                        }
                        else
                        {
                            m_WorkingSDK.Unlock();
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Default.WriteException(ex, LogLevel.Warning, this);
                    }

                    m_LockSemaphore.Set();
                }
            }

            m_IsDisposed = true;
        }

        public bool Locked
        {
            get
            {
                bool returnValue;
                lock (m_SyncLockObject)
                {
                    returnValue = m_Locked;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Blocks the caller until the shared event is set.
        /// </summary>
        public static void WaitOne()
        {
            m_LockSemaphore.WaitOne();
        }
    }
}
