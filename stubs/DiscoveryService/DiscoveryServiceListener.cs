// Stand-in for the control port of the network discovery ("DallaTro") Windows service, which
// can't be had here. The service listens on 127.0.0.1 at the port stored as ScanTargetPort under
// HKEY_USERS\<SoftwareCommonRegKeyPath>; 054 DallaTroUtility sends it 8-byte commands
// 1B 4E 41 01 cc 00 00 00 (cc 01 = update the application list, 02 = restart / rescan).
// This listener accepts them on loopback, checks the header, and hands each command to the
// handler set for it (the hardware stand-in sets the rescan work); Received keeps what came in.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;

namespace Stubs.DiscoveryService
{
    public enum DiscoveryCommand : byte
    {
        UpdateAppList = 1,
        RestartService = 2
    }

    public sealed class DiscoveryServiceListener : IDisposable
    {
        private static readonly byte[] Header = { 0x1B, 0x4E, 0x41, 0x01 };
        private const int PacketLength = 8;

        private readonly TcpListener m_Listener;
        private readonly Thread m_Thread;
        private readonly List<DiscoveryCommand> m_Received = new List<DiscoveryCommand>();
        private readonly Dictionary<DiscoveryCommand, Action> m_Handlers = new Dictionary<DiscoveryCommand, Action>();
        private volatile bool m_Stopping;

        /// <summary>Listens on 127.0.0.1 at the port (0 takes a free one).</summary>
        public DiscoveryServiceListener(int port)
        {
            m_Listener = new TcpListener(IPAddress.Loopback, port);
            m_Listener.Start();
            Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            m_Thread = new Thread(Run) { IsBackground = true, Name = "DiscoveryServiceListener" };
            m_Thread.Start();
        }

        public int Port { get; private set; }

        /// <summary>Raised after a command was received and its handler ran.</summary>
        public event Action<DiscoveryCommand> CommandReceived;

        /// <summary>The commands received so far, in order.</summary>
        public IList<DiscoveryCommand> Received
        {
            get { lock (m_Received) return m_Received.ToArray(); }
        }

        /// <summary>Sets the work done for a command.</summary>
        public void SetHandler(DiscoveryCommand command, Action handler)
        {
            lock (m_Handlers) m_Handlers[command] = handler;
        }

        /// <summary>Stores the port as ScanTargetPort under HKEY_USERS\keyPath, where the
        /// service publishes it.</summary>
        public void PublishPort(string keyPath)
        {
            using (RegistryKey key = Registry.Users.CreateSubKey(keyPath))
            {
                key.SetValue("ScanTargetPort", Port.ToString());
            }
        }

        /// <summary>Waits until count commands have come in; false on timeout.</summary>
        public bool WaitFor(int count, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            lock (m_Received)
            {
                while (m_Received.Count < count)
                {
                    TimeSpan left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(m_Received, left)) return m_Received.Count >= count;
                }
                return true;
            }
        }

        private void Run()
        {
            while (!m_Stopping)
            {
                TcpClient client;
                try
                {
                    client = m_Listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                using (client)
                {
                    try
                    {
                        Handle(client.GetStream());
                    }
                    catch (Exception)
                    {
                        // A broken connection ends that client only.
                    }
                }
            }
        }

        private void Handle(NetworkStream stream)
        {
            byte[] packet = new byte[PacketLength];
            int read = 0;
            int n;
            while (read < PacketLength && (n = stream.Read(packet, read, PacketLength - read)) > 0)
            {
                read += n;
            }
            if (read < PacketLength) return;
            for (int i = 0; i < Header.Length; i++)
            {
                if (packet[i] != Header[i]) return;
            }
            DiscoveryCommand command = (DiscoveryCommand)packet[4];
            if (command != DiscoveryCommand.UpdateAppList && command != DiscoveryCommand.RestartService) return;

            Action handler;
            lock (m_Handlers) m_Handlers.TryGetValue(command, out handler);
            if (handler != null) handler();
            lock (m_Received)
            {
                m_Received.Add(command);
                Monitor.PulseAll(m_Received);
            }
            Action<DiscoveryCommand> received = CommandReceived;
            if (received != null) received(command);
        }

        public void Dispose()
        {
            m_Stopping = true;
            m_Listener.Stop();
            m_Thread.Join(1000);
        }
    }
}
