using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public class NetworkTime
{
	public static DateTime GetNetworkTime()
	{
		// NTP message size (RFC 2030)
		var ntpData = new byte[48];
		
		//Setting the Leap Indicator, Version Numberand Mode values
		ntpData[0] = 0x1B; //LI = 0 ( no warning ), VN = 3 ( IPv4 only ), Mode = 3 ( Client Mode )
		
		//NTP uses UDP
		var addresses = Dns.GetHostEntry("pool.ntp.org").AddressList;
		
		// Uses the first address DNS returns, over IPv4 UDP on the NTP port.
		var ipEndPoint = new IPEndPoint(addresses[0], 123);
		var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
		
		//Stops code hang if NTP is blocked
		socket.ReceiveTimeout = 3000;
		
		socket.Connect(ipEndPoint);
		socket.Send(ntpData);
		// Throws if no reply comes within the 3000 ms timeout, and DNS lookup can throw too;
		// callers must handle both.
		socket.Receive(ntpData);
		socket.Close();
		
		//Offset to get to the "Transmit Timestamp" field (time at which the reply 
		//departed the server for the client, in 64-bit timestamp format."
		const byte serverReplyTime = 40;
		
		//Get the seconds part (big-endian)
		ulong intPart = (ulong)ntpData[serverReplyTime] << 24 | (ulong)ntpData[serverReplyTime + 1] << 16 | (ulong)ntpData[serverReplyTime + 2] << 8 | ntpData[serverReplyTime + 3];
		
		//Get the seconds fraction (big-endian)
		ulong fractPart = (ulong)ntpData[serverReplyTime + 4] << 24 | (ulong)ntpData[serverReplyTime + 5] << 16 | (ulong)ntpData[serverReplyTime + 6] << 8 | ntpData[serverReplyTime + 7];
		
		// The fraction counts units of 1/2^32 second, so 0x80000000 adds 500 ms.
		var milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);
		
		//**UTC** time
		return (new DateTime(1900, 1, 1)).AddMilliseconds((long)milliseconds);
	}
}
