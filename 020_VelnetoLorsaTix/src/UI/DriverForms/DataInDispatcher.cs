/*
 * Holds one socket connection, opened by Start and read by ReceiveData, which blocks until it has
 * exactly the number of bytes asked for. Stop closes and clears the socket, and the finalizer
 * calls Stop as well.
 */
using System;
using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;
using static Velneto.LorsaTix.OS.OsStatus;

namespace Velneto.LorsaTix.UI.DriverForms
{
	public class DataInDispatcher
	{
		private OsSocket m_ossocket;

		~DataInDispatcher()
		{
			Stop();
		}

		public bool Start(string a_strAddress, string a_strPort)
		{
			OsSts		osStatus = OsSts.OS_SUCCESS;
			// A dispatcher that is already connected reports success without looking at the new
			// address or port.
			if (m_ossocket != null)
			{
				return true;
			}

			if (string.IsNullOrEmpty(a_strAddress))
			{
				Log.WriteMessage("No address");
				return false;
			}

			if (string.IsNullOrEmpty(a_strPort))
			{
				Log.WriteMessage("No port");
				return false;
			}

			m_ossocket = new OsSocket();
			if (m_ossocket == null)
			{
				Log.WriteMessage("Failed to new OsSocket");
				return false;
			}

			osStatus = m_ossocket.Connect(a_strAddress, a_strPort);
			if (OsSts.OS_SUCCESS != osStatus)
			{
				Log.WriteMessage("Can't connect to the socket " + a_strAddress + ":" + a_strPort);
				// Clearing the field lets a later Start try again.
				m_ossocket = null;
				return false;
			}

			return true;
		}

		public void Stop()
		{
			if (m_ossocket != null)
			{
				m_ossocket.Close();
				m_ossocket = null;
			}
		}

		public byte[] ReceiveData(int a_iByteCount)
		{
			int		iTotalBytesReceived = 0;
			OsSts osStatus = OsSts.OS_SUCCESS;

			if (m_ossocket == null)
			{
				Log.WriteMessage("Must call Start before RecieveData");
				return null;
			}

			if (a_iByteCount < 0)
			{
				Log.WriteMessage("Byte count to receive is negative");
				return null;
			}

			byte[] data = new byte[a_iByteCount];
			if (data == null)
			{
				Log.WriteMessage("Failed to allocated data buffer");
				return null;
			}
			do
			{
                                int     iBytesReceived = 0;
                                // Each read asks for at most 131072 bytes, or whatever remains, so
                                // 300000 bytes arrive as 131072, 131072 and 37856.
                                int     iBytesToReceive = 131072;

                                if ((iBytesToReceive > (a_iByteCount - iTotalBytesReceived)))
                                {
					iBytesToReceive = (a_iByteCount - iTotalBytesReceived);
                                }

				// Each read writes at the running offset. The loop repeats until the total matches
				// because a read may return fewer bytes than asked.
				osStatus = m_ossocket.Read(
					data,
					iTotalBytesReceived,
					iBytesToReceive,
					ref iBytesReceived,
					-1);
				if (osStatus != OsSts.OS_SUCCESS)
				{
					// There is no recovery, terminate
					Log.WriteMessage("Failed to read...");
				    // A read failure ends the whole process with exit code -88 instead of
				    // returning.
				    Environment.Exit(-88);
				}
				iTotalBytesReceived += iBytesReceived;
			} while (iTotalBytesReceived != a_iByteCount);

			return data;

		}

	}
}
