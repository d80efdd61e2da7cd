/*
 * Runs a single-writer, single-reader ring buffer inside a named shared-memory block, so two sides
 * can pass byte records to each other. One side calls Create to allocate the block and write the
 * shared header at offset 0. The other calls Connect to open the block, and each side claims the
 * writer or reader role by setting its offset in that header. Write and Read each take the shared
 * lock, refresh their local copy of the header, copy payload bytes (wrapping past the end of the
 * block where needed), and write the header back before unlocking. Each record is a data header
 * followed by its payload padded to a multiple of 8 bytes.
 */
namespace Velneto.LorsaTix.OS {
    using System;
    using System.Runtime.InteropServices;
    using Velneto.LorsaTix.OS.Logging;

    public class OsRingBuffer {
        /// <summary>
        /// Per-record header stored at the start of every record: i32Bytes is the payload length
        /// and i32BytesRead counts how much the reader has consumed so far. With Pack = 1 the
        /// layout is 4 + 4 + 8 = 16 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct RingBufferHeaderData {
            public int i32Bytes;
            public int i32BytesRead;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] abReserved;
        }

        /// <summary>
        /// Shared header at offset 0 of the block, read and written as a whole by both sides. With
        /// Pack = 1 the layout is 1+1+4+4+4+4+1+5+64 = 88 bytes. Offsets are measured from the
        /// block start, and a zero offset means that role is unclaimed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct RingBufferHeaderMemory {
            public byte bVersionMajor;
            public byte bVersionMinor;
            public int i32Size;
            public int i32FreeSpace;
            public int i32OffsetWriter;
            public int i32OffsetReader;
            public byte bWriteCounter;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
            public byte[] abReserved;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=64)]
            public byte[] abUserArea;
        }

        private const byte bRING_BUFFER_VERSION_MAJOR = 1;
        private const byte bRING_BUFFER_VERSION_MINOR = 1;
        /// <summary>
        /// Upper bound for the total block length, so that size plus overhead still fits in an int.
        /// </summary>
        private const int i32MAXSIZE = 0x7fffffff;
        private int m_i32HeaderSizeMemory;
        private int m_i32HeaderSizeData;
        private int m_i32UserAreaSize;
        /// <summary>
        /// Total block length recorded at Create or Connect. IsHeaderMemoryInBounds compares the
        /// shared i32Size against it to detect a corrupted header.
        /// </summary>
        private int m_i32Size;
        private OsMem m_osmem;
        private IntPtr m_ipMemory;
        private bool m_blWriter;
        /// <summary>
        /// Reader-side count of fully consumed records. Read compares it with the shared
        /// bWriteCounter to detect new data without taking the lock; both are bytes, so they wrap
        /// together at 256.
        /// </summary>
        private byte m_bWriteCounter;
        private RingBufferHeaderMemory m_ringbufferheadermemory;
        private RingBufferHeaderData m_ringbufferheaderdata;
        /// <summary>
        /// Must match the SizeConst of abUserArea, because InitRingBufferHeaderMemory sizes the
        /// array from it.
        /// </summary>
        private static int ms_i32UserAreaSize = 0x40;

        public OsRingBuffer() {
            this.m_i32HeaderSizeMemory = OsMem.SizeOf(typeof(RingBufferHeaderMemory));
            this.m_i32HeaderSizeData = OsMem.SizeOf(typeof(RingBufferHeaderData));
            this.m_i32UserAreaSize = ms_i32UserAreaSize;
            this.m_bWriteCounter = 0;
            this.m_osmem = new OsMem();
            this.m_ipMemory = IntPtr.Zero;
        }

        /// <summary>
        /// Releases the mapping if the caller never called Close.
        /// </summary>
        ~OsRingBuffer() {
            this.Close();
        }

        /// <summary>
        /// Fixed bytes beyond the payload area that Create adds to the requested size. With the
        /// layouts above this is 88 + 16 = 104.
        /// </summary>
        public int BufferOverhead() {
            return (this.m_i32HeaderSizeMemory + this.m_i32HeaderSizeData);
        }

        /// <summary>
        /// Reader-only query, done without the shared lock. It returns the unread bytes of the
        /// current record only, not of the whole buffer. The local header copy may be adjusted by
        /// ReadRingBufferHeaderDataReader, but it is not written back here.
        /// </summary>
        public int AvailableBytes() {
            if ((this.m_ipMemory == IntPtr.Zero) || this.m_blWriter) {
                Log.WriteMessage("memory not created/connected OR not setup as reader");
                return 0;
            }
            this.ReadRingBufferHeaderMemory();
            if (!this.IsHeaderMemoryInBounds())
            {
                return 0;
            }
            if (!this.IsDataHeaderValid())
            {
                return 0;
            }
            this.ReadRingBufferHeaderDataReader();
            if (!this.IsDataHeaderInBounds())
            {
                return 0;
            }
            return (this.m_ringbufferheaderdata.i32Bytes - this.m_ringbufferheaderdata.i32BytesRead);
        }

        /// <summary>
        /// Allocates a new block and initialises the shared header, claiming only the caller's
        /// role. Example: a_i32Size 100 gives RoundUp(100) = 104, plus overhead 104, so 208 bytes
        /// in total, of which 208 - 88 = 120 start as free space.
        /// </summary>
        public OsStatus.OsSts Create(string a_strFile, bool a_blWriter, int a_i32Size) {
            if ((this.m_ipMemory != IntPtr.Zero) || string.IsNullOrEmpty(a_strFile)) {
                Log.WriteMessage("memory already created or connected to");
                return OsStatus.OsSts.Fail;
            }
            // Rejects sizes whose total would overflow an int.
            if (a_i32Size > (i32MAXSIZE - this.BufferOverhead())) {
                Log.WriteMessage("requested size too large");
                return OsStatus.OsSts.Fail;
            }
            uint length = (uint) (this.RoundUp(a_i32Size) + this.BufferOverhead());
            this.m_ipMemory = this.m_osmem.SharedAlloc(OsMem.OsSharedAlloc.CreateNewTemp, a_strFile, length, 0, length, OsMem.OsSharedLock.Never);
            if (this.m_ipMemory == IntPtr.Zero) {
                Log.WriteMessage("unable to create the memory");
                return OsStatus.OsSts.Fail;
            }
            if (this.m_osmem.SharedLock() != OsStatus.OsSts.Success) {
                this.Close();
                Log.WriteMessage("unable to lock memory");
                return OsStatus.OsSts.Fail;
            }
            // Reads the fresh block's header so that fields not set below, such as the other
            // role's offset, keep whatever the block holds.
            this.ReadRingBufferHeaderMemory();
            this.m_ringbufferheadermemory.bVersionMajor = bRING_BUFFER_VERSION_MAJOR;
            this.m_ringbufferheadermemory.bVersionMinor = bRING_BUFFER_VERSION_MINOR;
            this.m_ringbufferheadermemory.i32Size = (int) length;
            this.m_i32Size = (int) length;
            // Free space covers the whole area after the shared header, which includes room for
            // record headers.
            this.m_ringbufferheadermemory.i32FreeSpace = ((int)length) - this.m_i32HeaderSizeMemory;
            if (a_blWriter) {
                this.m_ringbufferheadermemory.i32OffsetWriter = this.m_i32HeaderSizeMemory;
            }
            else {
                this.m_ringbufferheadermemory.i32OffsetReader = this.m_i32HeaderSizeMemory;
            }
            this.m_ringbufferheadermemory.bWriteCounter = 0;
            this.WriteRingBufferHeaderMemory();
            this.m_osmem.SharedUnlock();
            this.m_blWriter = a_blWriter;
            if (a_blWriter) {
                Log.WriteDebugMessage("created as a writer process");
            }
            else {
                Log.WriteDebugMessage("created as a reader process");
            }
            return OsStatus.OsSts.Success;
        }

        /// <summary>
        /// Opens an existing block by name and claims the writer or reader role in it. Returns Busy
        /// when the lock cannot be taken, so the caller can retry. Every failure path closes the
        /// mapping first, so the instance can try again.
        /// </summary>
        public OsStatus.OsSts Connect(string a_strFile, bool a_blWriter) {
            if ((this.m_ipMemory != IntPtr.Zero) || string.IsNullOrEmpty(a_strFile)) {
                Log.WriteMessage("memory already created or connected to");
                return OsStatus.OsSts.Fail;
            }
            // Close sets m_osmem to null, so this lets a closed instance connect again.
            if (this.m_osmem == null) {
                this.m_osmem = new OsMem();
            }
            this.m_ipMemory = this.m_osmem.SharedAlloc(OsMem.OsSharedAlloc.Open, a_strFile, 0x0, 0, 0, OsMem.OsSharedLock.Never);
            if (this.m_ipMemory == IntPtr.Zero) {
                this.Close();
                Log.WriteMessage("unable to map view of file");
                return OsStatus.OsSts.Fail;
            }
            if (this.m_osmem.SharedLock() != OsStatus.OsSts.Success) {
                this.Close();
                Log.WriteDebugMessage("memory is currently locked, need to retry");
                return OsStatus.OsSts.Busy;
            }
            this.InitRingBufferHeaderMemory();
            this.ReadRingBufferHeaderMemory();
            // Only major version 1 is accepted: a higher major fails here, and a lower one falls
            // through the switch to the failure below. The minor version is not checked.
            if (this.m_ringbufferheadermemory.bVersionMajor > bRING_BUFFER_VERSION_MAJOR) {
                this.Close();
                Log.WriteMessage("version number not compatible");
                return OsStatus.OsSts.Fail;
            }
            switch (this.m_ringbufferheadermemory.bVersionMajor) {
                case bRING_BUFFER_VERSION_MAJOR:
                    this.m_i32HeaderSizeMemory = OsMem.SizeOf(typeof(RingBufferHeaderMemory));
                    this.m_i32HeaderSizeData = OsMem.SizeOf(typeof(RingBufferHeaderData));
                    this.m_i32UserAreaSize = ms_i32UserAreaSize;
                    this.m_i32Size = this.m_ringbufferheadermemory.i32Size;
                    if (a_blWriter) {
                        // A non-zero offset means another side has already claimed this role.
                        if (this.m_ringbufferheadermemory.i32OffsetWriter != 0) {
                            this.Close();
                            Log.WriteMessage("writer process is already in use");
                            return OsStatus.OsSts.Fail;
                        }
                        this.m_ringbufferheadermemory.i32OffsetWriter = this.m_i32HeaderSizeMemory;
                    }
                    else {
                        if (this.m_ringbufferheadermemory.i32OffsetReader != 0) {
                            this.Close();
                            Log.WriteMessage("reader process is already in use");
                            return OsStatus.OsSts.Fail;
                        }
                        this.m_ringbufferheadermemory.i32OffsetReader = this.m_i32HeaderSizeMemory;
                    }
                    this.WriteRingBufferHeaderMemory();
                    this.m_osmem.SharedUnlock();
                    this.m_blWriter = a_blWriter;
                    if (a_blWriter) {
                        Log.WriteDebugMessage("connected as a writer process");
                    }
                    else {
                        Log.WriteDebugMessage("connected as a reader process");
                    }
                    return OsStatus.OsSts.Success;
            }
            this.Close();
            Log.WriteMessage("version number not compatible");
            return OsStatus.OsSts.Fail;
        }

        /// <summary>
        /// Appends one record and stores the number of payload bytes taken in a_pi32Bytes. If free
        /// space is short, the payload is clipped rather than refused. Returns NoData when not even
        /// a header plus 8 bytes fit, and Busy when the lock is held.
        /// </summary>
        public OsStatus.OsSts Write(byte[] a_abData, int a_i32Offset, int a_i32Size, ref int a_pi32Bytes) {
            if (((this.m_ipMemory == IntPtr.Zero) || !this.m_blWriter) || ((a_abData == null) || (a_i32Size == 0))) {
                Log.WriteMessage("memory not created/connected OR not setup as writer");
                return OsStatus.OsSts.Fail;
            }
            if (this.m_osmem.SharedLock() != OsStatus.OsSts.Success) {
                Log.WriteDebugMessage("memory is currently locked, need to retry");
                return OsStatus.OsSts.Busy;
            }
            this.InitRingBufferHeaderData();
            this.ReadRingBufferHeaderMemory();
            if (!this.IsHeaderMemoryInBounds()) {
                this.m_osmem.SharedUnlock();
                Log.WriteMessage("ring buffer header is not consistent");
                return OsStatus.OsSts.Fail;
            }
            // ptr first points at where this record's data header will go.
            IntPtr ptr = new IntPtr(this.m_ipMemory.ToInt64() + this.m_ringbufferheadermemory.i32OffsetWriter);
            // If a data header no longer fits before the end of the block, the tail is skipped and
            // counted as used, and writing restarts at the beginning of the data area.
            // ReadRingBufferHeaderDataReader makes the matching skip on the reader side.
            if ((ptr.ToInt64() + this.m_i32HeaderSizeData) > (this.m_ipMemory.ToInt64() + this.m_ringbufferheadermemory.i32Size)) {
                this.m_ringbufferheadermemory.i32FreeSpace -= this.m_ringbufferheadermemory.i32Size - this.m_ringbufferheadermemory.i32OffsetWriter;
                this.m_ringbufferheadermemory.i32OffsetWriter = this.m_i32HeaderSizeMemory;
                ptr = new IntPtr(this.m_ipMemory.ToInt64() + this.m_i32HeaderSizeMemory);
            }
            // From here on, ptr points at the payload, just past the data header.
            ptr = new IntPtr(ptr.ToInt64() + this.m_i32HeaderSizeData);
            // Requires room for a header plus at least one padded 8-byte unit. With a 16-byte
            // header that is 24 bytes.
            if (this.m_ringbufferheadermemory.i32FreeSpace < (this.m_i32HeaderSizeData + this.RoundUp(1))) {
                this.m_osmem.SharedUnlock();
                Log.WriteDebugMessage("not enough free space, need to retry");
                return OsStatus.OsSts.NoData;
            }
            int i32Bytes = a_i32Size;
            if (i32Bytes > (this.m_ringbufferheadermemory.i32FreeSpace - this.m_i32HeaderSizeData)) {
                i32Bytes = this.m_ringbufferheadermemory.i32FreeSpace - this.m_i32HeaderSizeData;
            }
            int length = 0;
            // If the payload runs past the end of the block, the first part fills the block up to
            // its end and the rest continues at the start of the data area. length holds the size
            // of the first part, or 0 when the payload does not wrap.
            if ((ptr.ToInt64() + i32Bytes) > (this.m_ipMemory.ToInt64() + this.m_ringbufferheadermemory.i32Size)) {
                length = ((int) (this.m_ipMemory.ToInt64() + this.m_ringbufferheadermemory.i32Size)) - ((int) ptr.ToInt64());
                OsMem.Cpy(ptr, 0, a_abData, a_i32Offset, length);
                ptr = new IntPtr(this.m_ipMemory.ToInt64() + this.m_i32HeaderSizeMemory);
            }
            OsMem.Cpy(ptr, 0, a_abData, a_i32Offset + length, i32Bytes - length);
            this.m_ringbufferheaderdata.i32Bytes = i32Bytes;
            // Advances past the part copied last, padded to 8 bytes, and wraps to the data area
            // start when the end is reached. Example: a 208-byte block, writer at 88, payload 100:
            // the payload starts at 104 and ends at 204, and 104 + 104 = 208, which wraps back to
            // 88.
            ptr = new IntPtr(ptr.ToInt64() + this.RoundUp(i32Bytes - length));
            if (ptr.ToInt64() >= (this.m_ipMemory.ToInt64() + this.m_ringbufferheadermemory.i32Size)) {
                ptr = new IntPtr(this.m_ipMemory.ToInt64() + this.m_i32HeaderSizeMemory);
            }
            // Must run before i32OffsetWriter is updated below, because it writes the data header
            // at the record's starting offset.
            this.WriteRingBufferHeaderDataWriter();
            this.m_ringbufferheadermemory.i32FreeSpace -= this.m_i32HeaderSizeData;
            // Free space drops by the header plus the padded payload. In the example above, 120 -
            // 16 - 104 = 0.
            this.m_ringbufferheadermemory.i32FreeSpace -= this.RoundUp(i32Bytes);
            this.m_ringbufferheadermemory.i32OffsetWriter = (int) (ptr.ToInt64() - this.m_ipMemory.ToInt64());
            // Tells the reader that a new record exists. Read checks this counter before it takes
            // the lock.
            this.m_ringbufferheadermemory.bWriteCounter += 1;
            this.WriteRingBufferHeaderMemory();
            this.m_osmem.SharedUnlock();
            Log.WriteDebugMessage("wrote " + i32Bytes + " bytes to memory");
            if (!a_pi32Bytes.Equals(null)) {
                a_pi32Bytes = i32Bytes;
            }
            return OsStatus.OsSts.Success;
        }

        /// <summary>
        /// Copies up to a_i32Size bytes of the current record into a_abData. Repeated calls
        /// continue a partly read record from i32BytesRead. a_pi32BytesLeft reports what remains of
        /// that record. Returns NoData when nothing new is present.
        /// </summary>
        public OsStatus.OsSts Read(byte[] a_abData, int a_i32Offset, int a_i32Size, ref int a_pi32Bytes, ref int a_pi32BytesLeft) {
            if (((this.m_ipMemory == IntPtr.Zero) || this.m_blWriter) || ((a_abData == null) || (a_i32Size == 0))) {
                Log.WriteMessage("memory not created/connected OR not setup as reader");
                return OsStatus.OsSts.Fail;
            }
            // Unlocked check: equal counters mean no record has been written since the last one
            // this reader finished, so the call returns early without contending for the lock.
            this.ReadRingBufferHeaderMemory();
            if (this.m_ringbufferheadermemory.bWriteCounter == this.m_bWriteCounter) {
                return OsStatus.OsSts.NoData;
            }
            if (this.m_osmem.SharedLock() != OsStatus.OsSts.Success) {
                Log.WriteDebugMessage("memory is currently locked, need to retry");
                return OsStatus.OsSts.Busy;
            }
            // Re-reads under the lock, because the unlocked copy may be stale.
            this.ReadRingBufferHeaderMemory();
            if (!this.IsHeaderMemoryInBounds()) {
                this.m_osmem.SharedUnlock();
                Log.WriteMessage("ring buffer header is not consistent");
                return OsStatus.OsSts.Fail;
            }
            this.ReadRingBufferHeaderDataReader();
            // Points at the first unread payload byte: reader offset, then the data header, then
            // the bytes already read.
            IntPtr ptr = new IntPtr((this.m_ipMemory.ToInt64() + this.m_ringbufferheadermemory.i32OffsetReader) + this.m_i32HeaderSizeData + this.m_ringbufferheaderdata.i32BytesRead);
            if (!this.IsDataHeaderValid() || (this.m_ringbufferheaderdata.i32Bytes == 0)) {
                this.m_osmem.SharedUnlock();
                Log.WriteDebugMessage("no data to read");
                return OsStatus.OsSts.NoData;
            }
            if (!this.IsDataHeaderInBounds()) {
                this.m_osmem.SharedUnlock();
                Log.WriteMessage("data header is not consistent");
                return OsStatus.OsSts.Fail;
            }
            // Wraps a pointer that has run past the block end back into the data area, keeping the
            // same distance past the end.
            if (ptr.ToInt64() >= (this.m_ipMemory.ToInt64() + this.m_ringbufferheadermemory.i32Size)) {
                ptr = new IntPtr((ptr.ToInt64() - this.m_ringbufferheadermemory.i32Size) + this.m_i32HeaderSizeMemory);
            }
            int i32Bytes = this.m_ringbufferheaderdata.i32Bytes - this.m_ringbufferheaderdata.i32BytesRead;
            if (i32Bytes > a_i32Size) {
                i32Bytes = a_i32Size;
            }
            int length = 0;
            // Splits the copy at the block end, in the same way Write split it.
            if ((ptr.ToInt64() + i32Bytes) > (this.m_ipMemory.ToInt64() + this.m_ringbufferheadermemory.i32Size)) {
                length = ((int) (this.m_ipMemory.ToInt64() + this.m_ringbufferheadermemory.i32Size)) - ((int) ptr.ToInt64());
                OsMem.Cpy(a_abData, a_i32Offset, ptr, 0, length);
                ptr = new IntPtr(this.m_ipMemory.ToInt64() + this.m_i32HeaderSizeMemory);
            }
            OsMem.Cpy(a_abData, a_i32Offset + length, ptr, 0, i32Bytes - length);
            this.m_ringbufferheaderdata.i32BytesRead += i32Bytes;
            int i32BytesLeft;
            // Once the record is fully consumed, the reader offset moves past the header and the
            // padded payload. Example: 100 bytes at offset 88 gives a length of 16 + 104 = 120,
            // and 88 + 120 = 208, which equals the 208-byte size and wraps to 88.
            if (this.m_ringbufferheaderdata.i32BytesRead == this.m_ringbufferheaderdata.i32Bytes) {
                length = this.m_i32HeaderSizeData + this.RoundUp(this.m_ringbufferheaderdata.i32Bytes);
                ptr = new IntPtr(this.m_ipMemory.ToInt64() + this.m_ringbufferheadermemory.i32OffsetReader + length);
                if (ptr.ToInt64() >= (this.m_ipMemory.ToInt64() + this.m_ringbufferheadermemory.i32Size)) {
                    ptr = new IntPtr((ptr.ToInt64() - this.m_ringbufferheadermemory.i32Size) + this.m_i32HeaderSizeMemory);
                }
                // Zeroes the consumed record's data header at its old offset, so i32Bytes reads as
                // 0 there. This runs before i32OffsetReader is moved.
                this.InitRingBufferHeaderData();
                this.WriteRingBufferHeaderDataReader();
                this.m_ringbufferheadermemory.i32FreeSpace += length;
                this.m_ringbufferheadermemory.i32OffsetReader = (int) (ptr.ToInt64() - this.m_ipMemory.ToInt64());
                this.WriteRingBufferHeaderMemory();
                i32BytesLeft = 0;
                this.m_bWriteCounter = (byte) (this.m_bWriteCounter + 1);
            }
            else {
                // Partial read: only i32BytesRead is saved, so the next Read resumes where this
                // one stopped.
                this.WriteRingBufferHeaderDataReader();
                i32BytesLeft = this.m_ringbufferheaderdata.i32Bytes - this.m_ringbufferheaderdata.i32BytesRead;
            }
            this.m_osmem.SharedUnlock();
            Log.WriteDebugMessage("read " + i32Bytes + " bytes from memory");
            if (!a_pi32Bytes.Equals(null)) {
                a_pi32Bytes = i32Bytes;
            }
            if (!a_pi32BytesLeft.Equals(null)) {
                a_pi32BytesLeft = i32BytesLeft;
            }
            return OsStatus.OsSts.Success;
        }

        /// <summary>
        /// Frees the mapping and drops the OsMem instance; Connect creates a new one if this
        /// instance is reused. Calling Close twice does nothing the second time, because m_ipMemory
        /// is already zero.
        /// </summary>
        public void Close() {
            if (!(this.m_ipMemory == IntPtr.Zero)) {
                if (this.m_osmem != null) {
                    this.m_osmem.Free();
                    this.m_osmem = null;
                }
                this.m_ipMemory = IntPtr.Zero;
            }
        }

        public int UserAreaSize() {
            return this.m_i32UserAreaSize;
        }

        /// <summary>
        /// Copies up to UserAreaSize bytes of caller data into the 64-byte area in the shared
        /// header. It reads the whole header first under the lock, so that writing it back keeps
        /// the other fields current.
        /// </summary>
        public OsStatus.OsSts UserAreaWrite(object a_objectData, int a_i32Size, ref int a_pi32Bytes) {
            if (this.m_ipMemory == IntPtr.Zero) {
                Log.WriteMessage("memory not created/connected");
                return OsStatus.OsSts.Fail;
            }
            if (this.m_osmem.SharedLock() != OsStatus.OsSts.Success) {
                Log.WriteDebugMessage("memory is currently locked, need to retry");
                return OsStatus.OsSts.Busy;
            }
            this.ReadRingBufferHeaderMemory();
            int length = a_i32Size;
            if (length > this.m_i32UserAreaSize) {
                length = this.m_i32UserAreaSize;
            }
            OsMem.Cpy(this.m_ringbufferheadermemory.abUserArea, a_objectData, length);
            this.WriteRingBufferHeaderMemory();
            this.m_osmem.SharedUnlock();
            Log.WriteDebugMessage("wrote " + length + " bytes to user area");
            if (!a_pi32Bytes.Equals(null)) {
                a_pi32Bytes = length;
            }
            return OsStatus.OsSts.Success;
        }

        /// <summary>
        /// Builds an object of a_typeData from the user-area bytes. The reported byte count is the
        /// type's size, capped at the user area size. Fail is returned when no object could be
        /// built.
        /// </summary>
        public OsStatus.OsSts UserAreaRead(ref object a_pobjectData, Type a_typeData, ref int a_pi32Bytes) {
            if (this.m_ipMemory == IntPtr.Zero) {
                Log.WriteMessage("memory not created/connected");
                return OsStatus.OsSts.Fail;
            }
            if (this.m_osmem.SharedLock() != OsStatus.OsSts.Success) {
                Log.WriteDebugMessage("memory is currently locked, need to retry");
                return OsStatus.OsSts.Busy;
            }
            this.ReadRingBufferHeaderMemory();
            int length = OsMem.SizeOf(a_typeData);
            if (length > this.m_i32UserAreaSize) {
                length = this.m_i32UserAreaSize;
            }
            a_pobjectData = OsMem.StructureRead(a_typeData, this.m_ringbufferheadermemory.abUserArea, 0);
            this.m_osmem.SharedUnlock();
            Log.WriteDebugMessage("read " + length + " bytes from user data");
            if (!a_pi32Bytes.Equals(null)) {
                a_pi32Bytes = length;
            }
            if (a_pobjectData != null) {
                return OsStatus.OsSts.Success;
            }
            return OsStatus.OsSts.Fail;
        }

        /// <summary>
        /// Reports whether any record might be present: either the two offsets differ, or some free
        /// space is in use. Equal offsets together with full free space mean the buffer is empty.
        /// </summary>
        private bool IsDataHeaderValid() {
            if (this.m_ringbufferheadermemory.i32OffsetWriter != this.m_ringbufferheadermemory.i32OffsetReader)
            {
                return true;
            }

            if (this.m_ringbufferheadermemory.i32FreeSpace < (this.m_ringbufferheadermemory.i32Size - this.m_i32HeaderSizeMemory))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sanity check of the shared header before use: the size must match the one recorded
        /// locally, free space must lie between 0 and the data area size, and this side's own
        /// offset must lie between the end of the shared header and the block size.
        /// </summary>
        private bool IsHeaderMemoryInBounds() {
            int i32Size = this.m_ringbufferheadermemory.i32Size;
            if (i32Size != this.m_i32Size) {
                return false;
            }
            if ((this.m_ringbufferheadermemory.i32FreeSpace < 0) || (this.m_ringbufferheadermemory.i32FreeSpace > (i32Size - this.m_i32HeaderSizeMemory))) {
                return false;
            }
            // Only the offset of this side's own role is checked.
            int i32Offset = this.m_blWriter ? this.m_ringbufferheadermemory.i32OffsetWriter : this.m_ringbufferheadermemory.i32OffsetReader;
            return (i32Offset >= this.m_i32HeaderSizeMemory) && (i32Offset <= i32Size);
        }

        /// <summary>
        /// Rejects negative counts, a read count past the record length, and any record larger than
        /// the data area minus one data header.
        /// </summary>
        private bool IsDataHeaderInBounds() {
            int i32Bytes = this.m_ringbufferheaderdata.i32Bytes;
            int i32BytesRead = this.m_ringbufferheaderdata.i32BytesRead;
            return (i32Bytes >= 0) && (i32BytesRead >= 0) && (i32BytesRead <= i32Bytes)
                && (i32Bytes <= (this.m_ringbufferheadermemory.i32Size - this.m_i32HeaderSizeMemory - this.m_i32HeaderSizeData));
        }

        /// <summary>
        /// Gives the local header copy a user-area array of the full size before it is overwritten
        /// from shared memory.
        /// </summary>
        private void InitRingBufferHeaderMemory() {
            this.m_ringbufferheadermemory = new RingBufferHeaderMemory();
            this.m_ringbufferheadermemory.abUserArea = new byte[this.m_i32UserAreaSize];
        }

        private void InitRingBufferHeaderData() {
            this.m_ringbufferheaderdata = new RingBufferHeaderData();
        }

        private void ReadRingBufferHeaderMemory() {
            this.m_ringbufferheadermemory = (RingBufferHeaderMemory) OsMem.StructureRead(typeof(RingBufferHeaderMemory), this.m_ipMemory, 0);
        }

        /// <summary>
        /// Loads the data header at the reader offset. If no full header fits before the block end,
        /// it first returns that tail to free space and moves the reader to the data area start,
        /// mirroring the writer's skip in Write. This changes only the local copy until
        /// WriteRingBufferHeaderMemory runs.
        /// </summary>
        private void ReadRingBufferHeaderDataReader() {
            if ((this.m_ringbufferheadermemory.i32OffsetReader + this.m_i32HeaderSizeData) > this.m_ringbufferheadermemory.i32Size) {
                this.m_ringbufferheadermemory.i32FreeSpace += this.m_ringbufferheadermemory.i32Size - this.m_ringbufferheadermemory.i32OffsetReader;
                this.m_ringbufferheadermemory.i32OffsetReader = this.m_i32HeaderSizeMemory;
            }
            this.m_ringbufferheaderdata = (RingBufferHeaderData) OsMem.StructureRead(typeof(RingBufferHeaderData), this.m_ipMemory, this.m_ringbufferheadermemory.i32OffsetReader);
        }

        private void WriteRingBufferHeaderMemory() {
            OsMem.StructureWrite(this.m_ipMemory, 0, this.m_ringbufferheadermemory);
        }

        private void WriteRingBufferHeaderDataReader() {
            OsMem.StructureWrite(this.m_ipMemory, this.m_ringbufferheadermemory.i32OffsetReader, this.m_ringbufferheaderdata);
        }

        private void WriteRingBufferHeaderDataWriter() {
            OsMem.StructureWrite(this.m_ipMemory, this.m_ringbufferheadermemory.i32OffsetWriter, this.m_ringbufferheaderdata);
        }

        /// <summary>
        /// Pads to the next multiple of 8, so 1 gives 8, 13 gives 16, and 0 stays 0.
        /// </summary>
        private int RoundUp(int a_i32Size) {
            return (((a_i32Size + 7) / 8) * 8);
        }
    }
}
