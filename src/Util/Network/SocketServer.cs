/*
 * Wraps an already connected TcpClient in NetworkSocket with the given buffer size and timeouts,
 * adding nothing else.
 */
using System.Net.Sockets;
using UnityEngine;

namespace Util.Network
{
    public class SocketServer : NetworkSocket
    {
        public SocketServer(TcpClient client, int maxbufferSize, int sendTimeout, int receiveTimeout)
            : base(client, maxbufferSize, sendTimeout, receiveTimeout)
        {
        }

    }
}
