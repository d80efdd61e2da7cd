using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Inkjet.HelperProcess
{
    /// <summary>
    /// Simple MAPI: hands a new message with the attached files to the default mail client,
    /// which shows it for the user to address and send.
    /// </summary>
    public class Mapi
    {
        #region Simple MAPI

        private const int MAPI_LOGON_UI = 0x00000001;
        private const int MAPI_DIALOG = 0x00000008;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int ulReserved;
            public string lpszSubject;
            public string lpszNoteText;
            public string lpszMessageType;
            public string lpszDateReceived;
            public string lpszConversationID;
            public int flFlags;
            public IntPtr lpOriginator;
            public int nRecipCount;
            public IntPtr lpRecips;
            public int nFileCount;
            public IntPtr lpFiles;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int ulReserved;
            public int flFlags;
            /// <summary>
            /// In Simple MAPI, -1 means the attachment is not placed at a character position in the
            /// note text.
            /// </summary>
            public int nPosition = -1;
            public string lpszPathName;
            public string lpszFileName;
            public IntPtr lpFileType;
        }

        [DllImport("MAPI32.DLL")]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        #endregion

        private readonly List<string> m_Attachments = new List<string>();

        public void AddAttachment(string path)
        {
            m_Attachments.Add(path);
        }

        /// <summary>
        /// Opens the mail client's new-message window; returns the MAPI result (0 = sent).
        /// </summary>
        public int SendMailPopup(string subject, string body)
        {
            MapiMessage message = new MapiMessage();
            message.lpszSubject = subject;
            message.lpszNoteText = body;

            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            // The buffer holds at least one element, so it is never zero-sized. With no
            // attachments, lpFiles is still sent as zero.
            IntPtr files = Marshal.AllocHGlobal(size * Math.Max(1, m_Attachments.Count));
            try
            {
                for (int i = 0; i < m_Attachments.Count; i++)
                {
                    MapiFileDesc file = new MapiFileDesc();
                    file.lpszPathName = m_Attachments[i];
                    file.lpszFileName = Path.GetFileName(m_Attachments[i]);
                    // fDeleteOld is false because the block is fresh memory. Destroying its "old"
                    // contents would free garbage pointers.
                    Marshal.StructureToPtr(file, new IntPtr(files.ToInt64() + i * size), false);
                }
                message.nFileCount = m_Attachments.Count;
                message.lpFiles = m_Attachments.Count > 0 ? files : IntPtr.Zero;

                // MAPI_DIALOG opens the client's compose window instead of sending directly.
                // MAPI_LOGON_UI lets the client prompt for a logon. A zero session and a zero
                // window mean no session is shared and the dialog has no parent.
                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_DIALOG | MAPI_LOGON_UI, 0);
            }
            finally
            {
                // DestroyStructure frees the ANSI strings that StructureToPtr allocated for each
                // element. This must run before FreeHGlobal releases the block that holds their
                // pointers.
                for (int i = 0; i < m_Attachments.Count; i++)
                {
                    Marshal.DestroyStructure(new IntPtr(files.ToInt64() + i * size), typeof(MapiFileDesc));
                }
                Marshal.FreeHGlobal(files);
            }
        }
    }
}
