// Stand-in for the NTP time server that TimeFromServer asks (by default "time.windows.com", UDP 123): a
// small SNTP responder on 127.0.0.1, on a free port, answering each client request with this machine's
// clock (plus Offset, zero by default) in the reply's transmit timestamp. Stop() closes its port (a request
// is then refused at once, as by a server that is down) and Resume() opens it again. The example and the
// tests start one and point the game at it:
//   var ntp = NtpResponder.Start(); TimeFromServer.server = ntp.Host; TimeFromServer.port = ntp.Port;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace StandIns
{
    public sealed class NtpResponder
    {
        static readonly DateTime Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        UdpClient udp;
        public string Host => "127.0.0.1";
        public int Port { get; }
        /// <summary>Added to the machine clock in the answers (to test a server time that differs).</summary>
        public TimeSpan Offset { get; set; }

        NtpResponder()
        {
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            Port = ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            Listen(udp);
        }

        public static NtpResponder Start() => new NtpResponder();

        public bool Stopped { get; private set; }
        public void Stop() { if (!Stopped) { Stopped = true; udp.Dispose(); } }
        public void Resume() { if (Stopped) { Stopped = false; Listen(udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, Port))); } }

        void Listen(UdpClient udp) => new Thread(() => Serve(udp)) { IsBackground = true, Name = "NtpResponder" }.Start();

        void Serve(UdpClient udp)
        {
            while (true)
            {
                IPEndPoint client = new IPEndPoint(IPAddress.Any, 0);
                byte[] request;
                try { request = udp.Receive(ref client); }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { if (udp.Client == null) return; continue; }
                DateTime received = DateTime.UtcNow + Offset;
                if (request.Length < 48 || (request[0] & 0x7) != 3) continue; // only client-mode requests

                var reply = new byte[48];
                reply[0] = (byte)((request[0] & 0x38) | 4); // LI 0, the client's version, mode 4 (server)
                reply[1] = 1;                                // stratum 1: a primary reference
                reply[2] = request[2];                       // poll interval, echoed
                reply[3] = 0xEC;                             // precision about 2^-20 s
                reply[12] = (byte)'L'; reply[13] = (byte)'O'; reply[14] = (byte)'C'; reply[15] = (byte)'L';
                WriteTimestamp(reply, 16, received);         // reference timestamp
                Array.Copy(request, 40, reply, 24, 8);       // originate = the client's transmit timestamp
                WriteTimestamp(reply, 32, received);         // receive timestamp
                WriteTimestamp(reply, 40, DateTime.UtcNow + Offset); // transmit timestamp
                try { udp.Send(reply, reply.Length, client); }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { continue; }
            }
        }

        /// <summary>Seconds since 1900 and the 32-bit binary fraction, both big-endian.</summary>
        static void WriteTimestamp(byte[] buffer, int offset, DateTime utc)
        {
            double seconds = (utc - Epoch).TotalSeconds;
            uint whole = (uint)Math.Floor(seconds);
            uint fraction = (uint)((seconds - Math.Floor(seconds)) * 4294967296.0);
            for (int i = 0; i < 4; i++)
            {
                buffer[offset + i] = (byte)(whole >> (24 - 8 * i));
                buffer[offset + 4 + i] = (byte)(fraction >> (24 - 8 * i));
            }
        }
    }
}
