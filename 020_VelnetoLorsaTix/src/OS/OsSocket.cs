/*
 * Gives one read, write and close interface over transports chosen by Connect: a TCP stream
 * socket, or one or two shared-memory ring buffers kept in step by named events. Connect parses
 * the address and port into a transport type and, for shared memory, into file names. It then
 * opens the socket or runs the per-direction handshake in SharedMemoryConnect. Read and Write
 * branch on that stored type. The shared-memory paths retry busy buffers every m_i32Timeout ms and
 * block on the OkToRead and OkToWrite events when there is nothing to read or no room to write;
 * Close, also run by the finalizer, releases whatever was opened.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

using Velneto.LorsaTix.OS.Logging;
namespace Velneto.LorsaTix.OS
{
    public class OsSocket
    {
        /// <summary>
        /// Ring buffers indexed by OsSocketType. Only the SharedMemoryReadOnly and
        /// SharedMemoryWriteOnly slots are ever filled, and the ReadWrite type fills both of them.
        /// </summary>
        private OsRingBuffer[] m_aosringbuffer;
        /// <summary>
        /// Per-slot event the writing side sets when data are available; SharedMemoryRead waits on
        /// it when the buffer is empty.
        /// </summary>
        private OsSync[] m_aossyncOkToRead;
        /// <summary>
        /// Per-slot event the reading side sets when it has freed space; SharedMemoryWrite waits on
        /// it when the buffer has no room.
        /// </summary>
        private OsSync[] m_aossyncOkToWrite;
        /// <summary>
        /// Transport picked by the latest Connect. Read and Write branch on it, and while it is
        /// still Undefined both log and return Fail.
        /// </summary>
        private OsSocketType m_ossockettype;
        private Socket m_socket;
        /// <summary>
        /// Shared-memory file names, indexed like the ring buffers. Connect fills them before
        /// SharedMemoryConnect opens them.
        /// </summary>
        private String[] m_astrFilename;
        /// <summary>
        /// Milliseconds slept between busy retries, and also the whole wait budget that Write hands
        /// to SharedMemoryWrite.
        /// </summary>
        private int m_i32Timeout = 10;
        /// <summary>
        /// Number of extra attempts allowed after a Busy result; the constructor derives it from
        /// m_i32Timeout.
        /// </summary>
        private int m_i32Retry;


        /// <summary>
        /// Pair exchanged through the ring buffer's user area during the handshake. The creating
        /// peer's id is read, then this process's id is filled in as u32ConnectPid and the pair is
        /// written back.
        /// </summary>
        public struct ProcessId
        {
            public uint u32CreatePid;
            public uint u32ConnectPid;
        }

        /// <summary>
        /// Last is not a transport; its value of 6 sizes every per-type array.
        /// </summary>
        private enum OsSocketType
        {
            Undefined = 0,
            Tcpip,
            namedPipe,
            SharedMemoryReadOnly,
            SharedMemoryWriteOnly,
            SharedMemoryReadWrite,
	        Last
        }

        /** 
         * OsSocket constructor 
         */
        public OsSocket()    
        {
            // Sizing by Last lets any OsSocketType index these arrays directly. Every slot starts
            // null and only SharedMemoryConnect fills them.
            m_aosringbuffer = new OsRingBuffer[(int)OsSocketType.Last];
            m_aossyncOkToRead = new OsSync[(int)OsSocketType.Last];
            m_aossyncOkToWrite = new OsSync[(int)OsSocketType.Last];
            m_ossockettype = OsSocketType.Undefined;

            // default time out is 10 ms, retry 5 seconds
            m_i32Timeout = 10;
            // 5 * 1000 / 10 gives 500, so a retry loop counting from 500 down to 0 makes 501
            // attempts with 10 ms sleeps between them, about five seconds in all.
            m_i32Retry = 5 * 1000 / m_i32Timeout;
            m_astrFilename = new String[(int)OsSocketType.Last];
        }

        /** 
         * OsSocket destructor 
         */        
        ~OsSocket()
        {
            // Close checks each resource for null before releasing it, so running it here after an
            // explicit Close finds nothing left to free.
            Close();
        }

        /// <summary>
        /// Releases the TCP socket, then the ring buffers and events in the two shared-memory
        /// slots, and nulls the arrays; SharedMemoryConnect also calls this on any handshake
        /// failure. An exception from the socket shutdown is only logged, and m_socket then stays
        /// set.
        /// </summary>
        public void Close()
        {
            if(m_socket != null)
            {
                try
                {
                    m_socket.Shutdown(SocketShutdown.Both);
                    m_socket.Close();
                    m_socket = null;
                }
                catch(Exception e)
                {
                    Log.WriteMessage(e.Message);
                }
            }

            if(m_aosringbuffer != null)
            {
                // Only the ReadOnly and WriteOnly slots are checked, because the ReadWrite type
                // stores its two buffers in exactly those slots.
                if(m_aosringbuffer[(int)OsSocketType.SharedMemoryReadOnly] != null)
                {
                    m_aosringbuffer[(int)OsSocketType.SharedMemoryReadOnly].Close();
                    m_aosringbuffer[(int)OsSocketType.SharedMemoryReadOnly] = null;
                }

                if(m_aosringbuffer[(int)OsSocketType.SharedMemoryWriteOnly] != null)
                {
                    m_aosringbuffer[(int)OsSocketType.SharedMemoryWriteOnly].Close();
                    m_aosringbuffer[(int)OsSocketType.SharedMemoryWriteOnly] = null;
                }
                m_aosringbuffer = null;
            }

            if(m_aossyncOkToRead != null)
            {
                if(m_aossyncOkToRead[(int)OsSocketType.SharedMemoryReadOnly] != null)
                {
                    m_aossyncOkToRead[(int)OsSocketType.SharedMemoryReadOnly].EventClose();
                    m_aossyncOkToRead[(int)OsSocketType.SharedMemoryReadOnly] = null;
                }

                if(m_aossyncOkToRead[(int)OsSocketType.SharedMemoryWriteOnly] != null)
                {
                    m_aossyncOkToRead[(int)OsSocketType.SharedMemoryWriteOnly].EventClose();
                    m_aossyncOkToRead[(int)OsSocketType.SharedMemoryWriteOnly] = null;
                }
                m_aossyncOkToRead = null;
            }

            if(m_aossyncOkToWrite != null)
            {
                if(m_aossyncOkToWrite[(int)OsSocketType.SharedMemoryReadOnly] != null)
                {
                    m_aossyncOkToWrite[(int)OsSocketType.SharedMemoryReadOnly].EventClose();
                    m_aossyncOkToWrite[(int)OsSocketType.SharedMemoryReadOnly] = null;
                }

                if(m_aossyncOkToWrite[(int)OsSocketType.SharedMemoryWriteOnly] != null)
                {
                    m_aossyncOkToWrite[(int)OsSocketType.SharedMemoryWriteOnly].EventClose();
                    m_aossyncOkToWrite[(int)OsSocketType.SharedMemoryWriteOnly] = null;
                }
                m_aossyncOkToWrite = null;
            }
        }

        /// <summary>
        /// Maps the address to a transport: the two literal markers select named pipe or shared
        /// memory, and anything else is treated as a TCP host with a_strPort as its port number.
        /// Named pipe then reaches the default branch of the second switch and returns Fail.
        /// </summary>
        public OsStatus.OsSts Connect(String a_strAddress, String a_strPort)
        {
            switch(a_strAddress)
            {
                case "@NAMEDPIPE":
                    m_ossockettype = OsSocketType.namedPipe;
                    break;
                case "@SHAREDMEMORY":
                    /*
                     * format the shared memory path name as 
                     * "path_to_my_dll;path_to_my_dll"
                     * 
                     * Write first, read second
                     * 
                     */
                    string[] astrfilenames = a_strPort.Split(';');
                    // A port string with no ';' splits into a single element, so this branch
                    // handles one file and one direction only.
                    if(astrfilenames == null || astrfilenames.Length < 2)
                    {
                        /* Given a filename as eg:
                         * c:\kpp\pipe_rct_csharpdemo
                         * and want to know if this is readonly or writeonly file
                         * set the m_ossockettype accordingly
                         * 
                         * use the first character of the filename to indicate readonly or writeonly for now
                         * "r" RingBuffer is Readonly from the particular board
                         * "w" RingBuffer is WriteOnly to the particular board
                         */
                        String strtmp = Path.GetFileName(a_strPort);
                        // A file name starting with 'r' makes this side the writer, and any other
                        // first letter makes it the reader; e.g. "rboard.buf" gives
                        // SharedMemoryWriteOnly.
                        if(strtmp[0] == 'r')
                        {
                            m_ossockettype = OsSocketType.SharedMemoryWriteOnly;
                        }
                        else
                        {
                            m_ossockettype = OsSocketType.SharedMemoryReadOnly;
                        }
                        // Stored in the slot of the chosen direction, which is where
                        // SharedMemoryConnect looks for it.
                        m_astrFilename[(int)m_ossockettype] = a_strPort;
                    }
                    else
                    {
                        /* set the m_ossockettype accordingly */
                        m_ossockettype = OsSocketType.SharedMemoryReadWrite;
                        // With "a.buf;b.buf", a.buf becomes the write buffer and b.buf the read
                        // buffer; any parts after the second are ignored.
                        m_astrFilename[(int)OsSocketType.SharedMemoryWriteOnly] = astrfilenames[0];    // write
                        m_astrFilename[(int)OsSocketType.SharedMemoryReadOnly] = astrfilenames[1];    // read
                    }
                    break;
                default:
                    m_ossockettype = OsSocketType.Tcpip;
                    break;
            }

            switch(m_ossockettype)
            {
                case OsSocketType.Tcpip:
                {
                    // A null address falls to the default case of the first switch, so it is
                    // caught here rather than there.
                    if (string.IsNullOrEmpty(a_strAddress))
                    {
                        Log.WriteMessage("Null argument: a_strAddress");
                        return OsStatus.OsSts.Fail;
                    }
                    else if (string.IsNullOrEmpty(a_strPort))
                    {
                        Log.WriteMessage("Null argument: a_strPort");
                        return OsStatus.OsSts.Fail;
                    } 

                    try
                    {
                        m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        // Convert.ToInt32 throws on a non-numeric port. The catch below turns
                        // that, like a refused connection, into Fail with m_socket cleared.
                        m_socket.Connect(a_strAddress, (int)Convert.ToInt32(a_strPort));
                    }
                    catch (Exception e)
                    {
                        Log.WriteMessage("Unable to connect to socket: " + a_strAddress + ":" + a_strPort);
                        Log.WriteMessage(e.Message);
	                    m_socket = null;
                        return OsStatus.OsSts.Fail;
                    }
		            
                    break;
                }
                case OsSocketType.SharedMemoryReadOnly:
                case OsSocketType.SharedMemoryWriteOnly:
                    // One-direction shared memory returns the handshake result directly.
                    return SharedMemoryConnect(m_ossockettype);
                case OsSocketType.SharedMemoryReadWrite:
                {
                    // The read side is connected first; if it fails, the write side is never
                    // attempted.
                    OsStatus.OsSts ossts = SharedMemoryConnect(OsSocketType.SharedMemoryReadOnly);
                    if(ossts != OsStatus.OsSts.Success)
                    {
                        return ossts;
                    }
                    return SharedMemoryConnect(OsSocketType.SharedMemoryWriteOnly);
                }
                default:
                    Log.WriteMessage("Unrecognized a_eossockettype: " + m_ossockettype);
                    return OsStatus.OsSts.Fail;
            }
            // Reached only after a successful TCP connect.
            return OsStatus.OsSts.Success;
        }

        /// <summary>
        /// a_i32Timeout is in milliseconds. On Success a_pi32Bytes holds the bytes copied into
        /// a_abData at a_i32Offset, never more than a_i32Size, and any TCP error comes back as
        /// ProcessExited rather than Fail.
        /// </summary>
        public OsStatus.OsSts Read(byte[] a_abData, int a_i32Offset, int a_i32Size, ref int a_pi32Bytes, int a_i32Timeout)
        {
            switch(m_ossockettype)
            {
                case OsSocketType.Tcpip:
                {
                    // Before a successful TCP Connect m_socket is null, so reading fails without
                    // touching the socket.
                    if(m_socket == null)
                    {
                        Log.WriteMessage("Must connect a socket first before read");
		                return OsStatus.OsSts.Fail;
                    }

                    try
                    {
                        // 0. Poll to find out if there's something to read
                        bool bTimedOut = m_socket.Poll(a_i32Timeout * 1000, SelectMode.SelectRead);
                        // 1. make sure data are available to be read
                        // 2. read data and save the bytes we got
                        int i32Available = m_socket.Available;

                        // With nothing queued, a true Poll result can only mean the peer closed,
                        // so it counts as a lost connection. Otherwise the zero-byte send probe in
                        // IsSocketConnected decides between Timeout and lost.
                        if (i32Available == 0)
                        {
                            // could be that data haven't showed up in the receiving queue
                            if (!m_socket.Connected || bTimedOut || !IsSocketConnected())
                            {
                                throw new Exception("Lost socket connection.");
                            } else
                            {
                                return OsStatus.OsSts.Timeout;
                            }

                        }

                        // Allow to partially fill a_abData in order for the caller to allow fast response time.
                        if (i32Available > a_i32Size) {
                            // E.g. with 300 bytes queued and a_i32Size 128, this call reads 128
                            // and leaves 172 for the next call.
                            i32Available = a_i32Size;
                        }

                        SocketError eSocketErr;
                        a_pi32Bytes = m_socket.Receive(a_abData, a_i32Offset, i32Available,
                                                       SocketFlags.Partial, out eSocketErr);

                        switch (eSocketErr)
                        {
                            case SocketError.WouldBlock:
                            case SocketError.Success:

		                        // make sure we got as much as we asked
		                        if(a_pi32Bytes != i32Available)
                                {
                                    Log.WriteMessage("LOST DATA: Receive() didn't match Poll()");
		                        }
                                break;

                            default:

                                throw new Exception("Lost socket connection: " + eSocketErr);
                        }
                    }
                    catch (System.Exception e)
                    {
                        Log.WriteMessage(e.Message);
                        Log.WriteMessage("VERY BAD: EXITING SOCKET THREAD AND APP...");
                        // Both thrown lost-connection cases and any socket exception end here.
                        return OsStatus.OsSts.ProcessExited;
                    }

                    break;
                }
                case OsSocketType.SharedMemoryReadOnly:
                case OsSocketType.SharedMemoryReadWrite:
                    // ReadWrite also reads through the ReadOnly slot, which Connect filled for
                    // that type.
                    return SharedMemoryRead(a_abData, a_i32Offset, a_i32Size, ref a_pi32Bytes, a_i32Timeout);
                case OsSocketType.SharedMemoryWriteOnly:
                    Log.WriteMessage("Can't read on the write only shared memory...");
                    return OsStatus.OsSts.Fail;
                default:
                    Log.WriteMessage("Unrecognized m_eossockettype: " + m_ossockettype);
                    return OsStatus.OsSts.Fail;
            }

            return OsStatus.OsSts.Success;
        }

        /// <summary>
        /// For TCP, returns Success with a_pi32Bytes set to what Send accepted. For shared memory,
        /// it blocks until all bytes are written or the m_i32Timeout budget runs out.
        /// </summary>
        public OsStatus.OsSts Write(byte[] a_abData, int a_i32Offset, int a_i32Size, ref int a_pi32Bytes)
        {
            switch(m_ossockettype)
            {
                case OsSocketType.Tcpip:
                {
                    if (m_socket == null)
                    {
                        Log.WriteMessage("Must connect a socket first before write");
                        return OsStatus.OsSts.Fail;
                    }
                    
                    try
                    {
                        a_pi32Bytes = m_socket.Send(a_abData, a_i32Offset, a_i32Size, SocketFlags.None);
                    }
                    catch(SocketException e)
                    {
                        // 10035 is the code the log names as would-block. That case logs and falls
                        // through to Success with a_pi32Bytes left unchanged, while any other
                        // socket error returns ProcessExited.
                        if (e.NativeErrorCode.Equals(10035))
                        {
                            Log.WriteMessage("Still Connected, but the Send would block");
                        }
                        else
                        {
                            Log.WriteMessage("Disconnected: error code " + e.NativeErrorCode);
                            return OsStatus.OsSts.ProcessExited;
                        }
                    }
                    break;
                }
                case OsSocketType.SharedMemoryReadOnly:
                    Log.WriteMessage("Can't write on the read only shared memory...");
                    return OsStatus.OsSts.Fail;
                case OsSocketType.SharedMemoryWriteOnly:
                case OsSocketType.SharedMemoryReadWrite:
                    // Write has no timeout parameter, so the field value (10 ms by default) is the
                    // whole wait budget.
                    return SharedMemoryWrite(a_abData, a_i32Offset, a_i32Size, ref a_pi32Bytes, m_i32Timeout);
                default:
                    Log.WriteMessage("Unrecognized m_eossockettype: " + m_ossockettype);
                    return OsStatus.OsSts.Fail;
            }
            return OsStatus.OsSts.Success;    
        }

        /*
         * private function depending on public Connect() to create shared memory
         */
        private OsStatus.OsSts SharedMemoryConnect(OsSocketType a_ossockettype)
        {
            // Handshake for one direction, in this order: open the ring buffer; read the creator's
            // ProcessId from its user area; write the pair back with this process's id; open the
            // two named events; attach the creator's id to the event this side waits on; set the
            // event the peer waits on. Any failure after the buffer is created calls Close, which
            // releases every channel, not just this one.
            int i32Bytes = 0;
            switch(a_ossockettype)
            {
                case OsSocketType.SharedMemoryReadOnly:
                case OsSocketType.SharedMemoryWriteOnly:
                    break;
                default:
                    Log.WriteMessage("This only create either readonly or writeonly shared memory socket type");
                    return OsStatus.OsSts.Fail;
            }

            /*
             **  Create a ring buffer
             */
            m_aosringbuffer[(int)a_ossockettype] = new OsRingBuffer();
            if(m_aosringbuffer[(int)a_ossockettype] == null)
            {
                Log.WriteMessage("Failed to create ringbuffer...");
                return OsStatus.OsSts.Fail;
            }

            /*
             **  Connect the ring buffer
             */
            OsStatus.OsSts ossts = m_aosringbuffer[(int)a_ossockettype].Connect(m_astrFilename[(int)a_ossockettype]
                                                                                , (a_ossockettype==OsSocketType.SharedMemoryWriteOnly?true:false));
            // Connect's second argument was true only for the write slot. A failed open tears down
            // the whole socket.
            if(ossts != OsStatus.OsSts.Success)
            {
                Log.WriteMessage("RingBuffer.Connect failed: " + ossts);
                Close();
                return OsStatus.OsSts.Fail;
            }

            // oitmp is handed to UserAreaRead by reference, and the cast after the loop expects it
            // to hold a ProcessId by then.
            ProcessId ospid = new ProcessId();
            object oitmp = new object();
            
            /*
             **  Read the create process Id
             */
            // retry if it's busy
            for(int i32Retry = m_i32Retry; i32Retry >= 0; i32Retry--)
            {
                // Busy results are retried after a 10 ms sleep while retries remain. A Busy on the
                // last attempt, or any other non-Success result, fails the connect.
                ossts = m_aosringbuffer[(int)a_ossockettype].UserAreaRead(ref oitmp, typeof(ProcessId), ref i32Bytes);
                if(ossts == OsStatus.OsSts.Busy && i32Retry > 0)
                {
                    Thread.Sleep(m_i32Timeout);
                    continue;
                }

                if(ossts != OsStatus.OsSts.Success)
                {
                    Log.WriteMessage("RingBuffer.UserAreaRead failed: " + ossts);
		            Close();
                    return OsStatus.OsSts.Fail;

                }
                else
                {
                    break;
                }
            }
	        ospid= (ProcessId)oitmp;
            /*
             **  Write the connect process Id
             */
            ospid.u32ConnectPid = (uint)Process.GetCurrentProcess().Id;

            // retry if it's busy
            for(int i32Retry = m_i32Retry; i32Retry >= 0; i32Retry--)
            {
                // Writes the pair back so that the peer sees this process's id as u32ConnectPid;
                // the same Busy retry rule as the read above applies.
                ossts = m_aosringbuffer[(int)a_ossockettype].UserAreaWrite(ospid, OsMem.SizeOf(ospid), ref i32Bytes);
                if(ossts == OsStatus.OsSts.Busy && i32Retry > 0)
                {
                    Thread.Sleep(m_i32Timeout);
                    continue;
                }

                if(ossts != OsStatus.OsSts.Success)
                {
                    Log.WriteMessage("RingBuffer.UserAreaWrite failed: " + ossts);
		            Close();
                    return OsStatus.OsSts.Fail;
                }
                else
                {
                    break;
                }
            }

            /*
             **  Open the event from the create process for ok to read
             */
            m_aossyncOkToRead[(int)a_ossockettype] = new OsSync();
            if(m_aossyncOkToRead[(int)a_ossockettype] == null)
            {
                Log.WriteMessage("Failed to create OsSync...");
                return OsStatus.OsSts.Fail;
            }
            // Event names come from the file name up to its first dot, so "pipe_a.buf" opens
            // "pipe_aEventOkToRead" and "pipe_aEventOkToWrite".
            String strShortFileName = Path.GetFileName(m_astrFilename[(int)a_ossockettype]);
            String[] astrsep = strShortFileName.Split('.');
            ossts = m_aossyncOkToRead[(int)a_ossockettype].EventOpen(astrsep[0] + "EventOkToRead");
            if(ossts != OsStatus.OsSts.Success)
            {
                Log.WriteMessage("OsSync.EventOpen failed: " + ossts);
		        Close();
                return OsStatus.OsSts.Fail;
            }

            /*
             **  Open the event from the create process OkToWrite
             */
            m_aossyncOkToWrite[(int)a_ossockettype] = new OsSync();
            if(m_aossyncOkToWrite[(int)a_ossockettype] == null)
            {
                Log.WriteMessage("Failed to create OsSync...");
                return OsStatus.OsSts.Fail;
            }
            ossts = m_aossyncOkToWrite[(int)a_ossockettype].EventOpen(astrsep[0] + "EventOkToWrite");
            
            if(ossts != OsStatus.OsSts.Success)
            {
                Log.WriteMessage("OsSync.EventOpen failed: " + ossts);
		        Close();
                return OsStatus.OsSts.Fail;
            }

            
            /*
             **  Now include the OsSync with the create process Id
             */
            if(a_ossockettype == OsSocketType.SharedMemoryWriteOnly)
            {
                // A writer waits on OkToWrite and a reader waits on OkToRead, so the creator's id
                // is attached to the event this side will wait on.
                ossts = m_aossyncOkToWrite[(int)a_ossockettype].EventIncludeProcessId(ospid.u32CreatePid);
            }
            else
            {
                ossts = m_aossyncOkToRead[(int)a_ossockettype].EventIncludeProcessId(ospid.u32CreatePid);
            }
            if(ossts != OsStatus.OsSts.Success)
            {
                Log.WriteMessage("OsSync.EventIncludeProcessId failed: " + ossts);
		        Close();
                return OsStatus.OsSts.Fail;
            }
            
            /*
             **  Set the event that tells the peer it may go on
             */
            if(a_ossockettype == OsSocketType.SharedMemoryWriteOnly)
            {
                // Each side then sets the event the other waits on: the writer signals OkToRead
                // and the reader signals OkToWrite.
                ossts = m_aossyncOkToRead[(int)a_ossockettype].EventSet();
            }
            else
            {
                ossts = m_aossyncOkToWrite[(int)a_ossockettype].EventSet();
            }
            if(ossts != OsStatus.OsSts.Success)
            {
                Log.WriteMessage("OsSync.EventSet failed: " + ossts);
		        Close();
                return OsStatus.OsSts.Fail;
            }
            return OsStatus.OsSts.Success;
        }

        /// <summary>
        /// Copies data from the ReadOnly-slot ring buffer, waiting on OkToRead while it is empty,
        /// until a read succeeds, the time since the first attempt passes a_i32Timeout, or the
        /// event wait fails. Busy results use up to m_i32Retry sleeps, and a NoData result restores
        /// that count.
        /// </summary>
        private OsStatus.OsSts SharedMemoryRead(byte[] a_abData, int a_i32Offset, int a_i32Size, ref int a_pi32Bytes, int a_i32Timeout)
        {
            // retry if it's busy
            int i32Retry = m_i32Retry;
	        int i32Bytes = 0;
            if(m_aosringbuffer[(int)OsSocketType.SharedMemoryReadOnly] == null)
            {
                Log.WriteMessage("Must connect a shared memory first before write");
                return OsStatus.OsSts.Fail;
            }

	        DateTime dtStart = DateTime.Now;
            while(i32Retry >= 0)
            {
                OsStatus.OsSts ossts = m_aosringbuffer[(int)OsSocketType.SharedMemoryReadOnly].Read(a_abData, a_i32Offset, a_i32Size, ref a_pi32Bytes, ref i32Bytes);
                switch(ossts)
                {
                    // On Success, a zero in the ring buffer's second count makes this side set
                    // OkToWrite, so a writer blocked on a full buffer may continue; the EventSet
                    // result is not checked.
                    case OsStatus.OsSts.Success:
                    {
			            //save a call to event wait if nothing else to read
			            if(i32Bytes == 0)
                        {
			                // set event ok to write to notify the other process we just make some space
                            m_aossyncOkToWrite[(int)OsSocketType.SharedMemoryReadOnly].EventSet();
                        }

                        return OsStatus.OsSts.Success;
                    }
                    case OsStatus.OsSts.Busy:
                    {
                        // E.g. with 500 retries, a buffer that stays busy for 501 straight
                        // attempts fails after about five seconds.
                        if(i32Retry > 0)
                        {
                            i32Retry--;
                            Thread.Sleep(m_i32Timeout);
                            continue;
                        }

                        Log.WriteMessage("Retry " + i32Retry + " for the busy RingBuffer.Read()");
		                return OsStatus.OsSts.Fail;
                    }
                    case OsStatus.OsSts.NoData:
                    {
                        // Restoring the count means busy periods separated by waits do not add up
                        // across one call.
                        i32Retry = m_i32Retry;
                        // set i32Timeout to be -1 forever
                        int i32Timeout;
                        // A value of -1 passes through as an infinite wait. Otherwise the wait
                        // gets only what remains of the caller's timeout; e.g. 100 ms with 30 ms
                        // already spent waits 70 ms.
                        if (a_i32Timeout == -1)
                        {
                            i32Timeout = a_i32Timeout;
                        }
                        else
                        {
                            TimeSpan ts = DateTime.Now - dtStart;
                            i32Timeout = a_i32Timeout - (int)ts.TotalMilliseconds;
                        }

                        // Wait for OK to Read
                        ossts = m_aossyncOkToRead[(int)OsSocketType.SharedMemoryReadOnly].EventWait(i32Timeout);
                        switch(ossts)
                        {
                            case OsStatus.OsSts.Success:
                                break;
                            case OsStatus.OsSts.Timeout:
                                return OsStatus.OsSts.Timeout;
                            // A peer that exited is reported as Fail rather than ProcessExited.
                            case OsStatus.OsSts.ProcessExited:
                                return OsStatus.OsSts.Fail;
                            default:
				                Log.WriteMessage("Event Failed " + ossts);
                                return OsStatus.OsSts.Fail;
                        }

                        // After OK to read, the loop tries the ring buffer again.
                        break;
                    }
                    default:
                        Log.WriteMessage("RingBuffer.Read failed...");
                        return OsStatus.OsSts.Fail;
                }
            }
            return OsStatus.OsSts.Fail;
        }

        /// <summary>
        /// This writes the whole buffer in pieces, advancing the offset by what the ring buffer
        /// accepted. It returns Success only when everything is written. On Timeout, a_pi32Bytes
        /// holds the bytes already written. On Fail it is not updated, even if part of the data
        /// went out.
        /// </summary>
        private OsStatus.OsSts SharedMemoryWrite(byte[] a_abData, int a_i32Offset, int a_i32Size, ref int a_pi32Bytes, int a_i32Timeout)
        {
            // retry if it's busy
            int i32Retry = m_i32Retry;
	        // i32Bytes is what the last ring-buffer write accepted. i32TotalBytes sums those
	        // counts and moves the offset forward.
	        int i32Bytes = 0;
	        int i32TotalBytes = 0;
            if(m_aosringbuffer[(int)OsSocketType.SharedMemoryWriteOnly] == null)
            {
                Log.WriteMessage("Must connect a shared memory first before write");
                return OsStatus.OsSts.Fail;
            }
	        DateTime dtStart = DateTime.Now;
            while(i32Retry >= 0)
            {
                // E.g. 100 bytes where the ring buffer first takes 60: this call passes offset+0
                // and size 100, and the next passes offset+60 and size 40.
                OsStatus.OsSts ossts = m_aosringbuffer[(int)OsSocketType.SharedMemoryWriteOnly].Write(a_abData, a_i32Offset + i32TotalBytes, a_i32Size - i32TotalBytes, ref i32Bytes);
                switch(ossts)
                {
                    case OsStatus.OsSts.Success:
                    // NoData skips the bookkeeping below and goes straight to waiting for room.
                    case OsStatus.OsSts.NoData:
                    {
                        if(ossts == OsStatus.OsSts.Success)
                        {
                            // if succeeded, reset the retry count to m_i32Retry, if there are more
                            // data to write but no place for it we can wait for that for a long time
                            // exp cal_id request cal_id response could took long time
                            i32Retry = m_i32Retry;

                            // set event ok to read to notify the peer process there are data to read
                            m_aossyncOkToRead[(int)OsSocketType.SharedMemoryWriteOnly].EventSet();

                            i32TotalBytes += i32Bytes;

                            // we've written all the data?
                            if(i32TotalBytes >= a_i32Size){
                                a_pi32Bytes = i32TotalBytes;
                                return OsStatus.OsSts.Success;
                            }
                            // otherwise wait for room to write the rest of the data
                        }

                        // Success has already reset the count; this line also resets it after
                        // NoData.
                        i32Retry = m_i32Retry;
                        // set i32Timeout to be -1 forever
                        int i32Timeout;
                        // The budget is measured from the first attempt, so with the default 10 ms
                        // a wait that starts 4 ms in gets 6 ms.
                        if (a_i32Timeout == -1)
                        {
                            i32Timeout = a_i32Timeout;
                        }
                        else
                        {
                            TimeSpan ts = DateTime.Now - dtStart;
                            i32Timeout = a_i32Timeout - (int)ts.TotalMilliseconds;
                        }


                        // Wait for OK to Write
                        ossts = m_aossyncOkToWrite[(int)OsSocketType.SharedMemoryWriteOnly].EventWait(i32Timeout);
                        switch(ossts)
                        {
                            case OsStatus.OsSts.Success:
                                break;
                            case OsStatus.OsSts.Timeout:
                                a_pi32Bytes = i32TotalBytes;
                                return OsStatus.OsSts.Timeout;
                            case OsStatus.OsSts.ProcessExited:
                                return OsStatus.OsSts.Fail;
                            default:
				                Log.WriteMessage("Event Failed " + ossts);
                                return OsStatus.OsSts.Fail;
                        }
                        break;
                    }
                    case OsStatus.OsSts.Busy:
                    {
                        if(i32Retry > 0)
                        {
                            i32Retry--;
                            Thread.Sleep(m_i32Timeout);
                            continue;
                        }

                        Log.WriteMessage("Retry " + i32Retry + " for the busy RingBuffer.Write()");
		                return OsStatus.OsSts.Fail;
                    }
                    default:
                        Log.WriteMessage("RingBuffer.Write failed...");
                        return OsStatus.OsSts.Fail;
                }
            }
            return OsStatus.OsSts.Fail;
        }

        /* isSocketConnected() */
        private bool IsSocketConnected()
        {
            // Probes a TCP connection with a zero-byte non-blocking send. Success or WouldBlock
            // counts as connected, and the exception code 10035 also counts as connected; any
            // other SocketError or socket exception counts as disconnected. Shared-memory types
            // always report true, and the socket's blocking mode is restored in finally.
            bool connectStatus = true;    // Assume connected
	        switch (m_ossockettype)
	        {
	            case OsSocketType.Tcpip:
	            {
		            if (m_socket == null)
		            {
			            Log.WriteMessage("Null argument: m_socket");
			            return false;
		            }
		            // Blocking flag needs to be set in the calling thread.  We also turn off
		            // Blocking to ensure that "Send" call will not block.
		            bool origBlocking = m_socket.Blocking;
		            // The one-byte array is never actually sent, because Send is given a count of
		            // zero.
		            byte[] testBytes = new byte[1];	// use a zero-byte message
		            try
		            {
		                m_socket.Blocking = false;
		                SocketError serr;
		                m_socket.Send(testBytes, 0, 0, SocketFlags.None, out serr);

		                switch (serr)
		                {
		                    case SocketError.WouldBlock:
		                    case SocketError.Success:
			                    // StillConnected        
			                    // Need to catch case where send cannot go thru because buffer is full.  This
			                    // can happen in heavy load.  If buffer is full send will throw exception.
			                    // Regardless of send exception, as long as there is no "real" error condition
			                    // everything should still be ok.
			                    break;

		                    default:
			                    // Likely error condition.  Error values defined in <sys/errno.h>
			                    Log.WriteMessage("Socket error: " + serr);
			                    connectStatus = false;
			                    break;
		                }
		            }
		            catch (SocketException e)
		            {
			            if (e.NativeErrorCode.Equals(10035))
			            {
			                Log.WriteMessage("Still Connected, but the Send would block");
			                connectStatus = true;	// assume connected
			            }
			            else
			            {
                            Log.WriteMessage("Disconnected: error code  " + e.NativeErrorCode);
        			        connectStatus = false;
			            }
		            }
		            finally
		            {
			            m_socket.Blocking = origBlocking;
		            }
		            break;
	            }

	            case OsSocketType.SharedMemoryReadOnly:
	            case OsSocketType.SharedMemoryWriteOnly:
	            case OsSocketType.SharedMemoryReadWrite:
	            {
		            break;
	            }

	            default:
	            {
		            Log.WriteMessage("Unrecognized m_eossockettype: " + m_ossockettype);
		            return false;
	            }

	        }
	        return connectStatus;
        }
    }
}
