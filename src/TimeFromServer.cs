using UnityEngine;
using System;
using System.Net.Sockets;
using System.Net;

public class TimeFromServer
{
    public static string server = "time.windows.com";
    public static int port = 123;

    public static DateTime GetNetworkTime(out string errorMessage)
    {
        errorMessage = string.Empty;
        try
        {
            // NTP message size
            var ntpData = new byte[48];

            //Setting the Leap Indicator, Version Number and Mode values
            ntpData[0] = 0x1B; //LI = 0 (no warning), VN = 3 (IPv4 only), Mode = 3 (Client Mode)

            // Only the first resolved address is tried, and a lookup failure falls into the catch.
            IPAddress[] addresses = Dns.GetHostEntry(server).AddressList;

            //The UDP port number assigned to NTP is 123
            var ipEndPoint = new IPEndPoint(addresses[0], port);
            //NTP uses UDP

            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {

                socket.Connect(ipEndPoint);
                // Receive blocks the calling thread, for up to 3000 ms, until a reply arrives or
                // it times out.
                socket.ReceiveTimeout = 3000;
                socket.Send(ntpData);
                socket.Receive(ntpData);
                socket.Close();
            }
            //Offset to get to the "Transmit Timestamp" field (time at which the reply 
            //departed the server for the client, in 64-bit timestamp format."
            const byte serverReplyTime = 40;

            //Get the seconds part
            ulong intPart = BitConverter.ToUInt32(ntpData, serverReplyTime);

            //Get the seconds fraction
            ulong fractPart = BitConverter.ToUInt32(ntpData, serverReplyTime + 4);

            //Convert From big-endian to little-endian
            intPart = SwapEndianness(intPart);
            fractPart = SwapEndianness(fractPart);

            // The 32-bit fraction is turned into milliseconds by taking fractPart*1000/2^32; for
            // example, 0x80000000 gives 500 ms.
            var milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);
            //**UTC** time
            var networkDateTime = (new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddMilliseconds((long)milliseconds);
            // The value is returned in local time, so callers compare days by the device's time
            // zone.
            return networkDateTime.ToLocalTime();
        }
        catch (Exception)
        {
            errorMessage = "Error";
        }
        // On failure the caller receives MinValue and the message "Error".
        return DateTime.MinValue.ToLocalTime();
    }

    /// <summary>
    /// This reverses the byte order of the low 32 bits, so 0x11223344 becomes 0x44332211.
    /// </summary>
    static uint SwapEndianness(ulong x)
    {
        return (uint)(((x & 0x000000ff) << 24) +
                       ((x & 0x0000ff00) << 8) +
                       ((x & 0x00ff0000) >> 8) +
                       ((x & 0xff000000) >> 24));
    }
}
