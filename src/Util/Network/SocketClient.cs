/*
 * TCP client on NetworkSocket. It opens a TcpClient with Nagle batching off, connects
 * asynchronously and reports the outcome to the base class's Status listener. On success it marks
 * itself connected, sends a Connected event and starts reading. A failed connect or a disconnect
 * closes the socket and sends a Disconnected event carrying the error message.
 */
using System;
using System.Net.Sockets;
using UnityEngine;

namespace Util.Network
{
    /// <summary>
    /// TCP客户端
    /// </summary>
    public class SocketClient : NetworkSocket
    {
        public SocketClient(int maxbufferSize, int sendTimeout, int receiveTimeout)
            : base(new TcpClient(), maxbufferSize, sendTimeout, receiveTimeout)
        {
            // Small writes are sent immediately instead of being batched.
            this.Client.NoDelay = true;
        }
        /// <summary>
        /// 连接服务器
        /// </summary>
        /// <param name="host"></param>
        /// <param name="port"></param>
        public void Connect(string host, int port)
        {
            try
            {
                // 根据IP地址和端口号连接到远程主机
                this.Client.BeginConnect(host, port, new AsyncCallback(this.OnConnect), null);
            }
            catch (Exception e)
            {
                // Only errors raised while starting the connect land here; they are logged and
                // Status is not notified.
                this.Close();
                Debug.LogError(e.Message);
            }
        }

        /// <summary>
        /// 断开
        /// </summary>
        public void Disconnect()
        {
            this.Close();
        }

        /// <summary>
        /// 连接回调
        /// </summary>
        /// <param name="asr"></param>
        private void OnConnect(IAsyncResult asr)
        {
            // Runs as the asynchronous connect callback, not necessarily on Unity's main thread,
            // so Status listeners are called from that thread.
            try
            {
                this.Client.EndConnect(asr);
            }
            catch (Exception e)
            {
                this.OnDisconnected(e.Message);
                return;
            }
            this.HasConnected = true;
            if (this.Status != null)
            {
                this.Status.OnState(NetworkEvent.Connected, new SocketEventInfo { DataType = typeof(String).ToString(), Data = "Connect sussess!" });
            }
            // Reading starts only after the Connected event has been sent.
            this.Read();
        }
        /// <summary>
        /// 断开连接
        /// </summary>
        protected override void OnDisconnected(string msg)
        {
            this.Close();
            if (this.Status != null)
            {
                this.Status.OnState(NetworkEvent.Disconnected, new SocketEventInfo { DataType = typeof(String).ToString(), Data = msg });
            }
        }
    }
}
