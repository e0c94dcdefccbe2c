using System;
using System.Net.Sockets;

namespace Util.Network
{
    /// <summary>
    /// A TcpClient with its buffer size and timeouts applied. Status hears of the connection and
    /// of the data read, on a thread-pool thread.
    /// </summary>
    public class NetworkSocket
    {
        protected TcpClient Client { get; }
        protected bool HasConnected { get; set; }
        public IStatus Status { get; set; }
        private readonly byte[] Buffer;

        public NetworkSocket(TcpClient client, int maxbufferSize, int sendTimeout, int receiveTimeout)
        {
            this.Client = client;
            this.Client.ReceiveBufferSize = maxbufferSize;
            this.Client.SendBufferSize = maxbufferSize;
            this.Client.SendTimeout = sendTimeout;
            this.Client.ReceiveTimeout = receiveTimeout;
            this.Buffer = new byte[maxbufferSize];
        }

        /// <summary>
        /// Closing twice does nothing more. A pending Read then fails and ends in a disconnect.
        /// </summary>
        public void Close()
        {
            this.Client.Close();
        }

        /// <summary>
        /// Keeps reading, reporting each chunk to Status as Received with a byte[], until the peer
        /// closes or a read fails, which ends in OnDisconnected.
        /// </summary>
        public void Read()
        {
            try
            {
                this.Client.GetStream().BeginRead(this.Buffer, 0, this.Buffer.Length, new AsyncCallback(this.OnRead), null);
            }
            catch (Exception e)
            {
                this.OnDisconnected(e.Message);
            }
        }

        private void OnRead(IAsyncResult asr)
        {
            int count;
            try
            {
                count = this.Client.GetStream().EndRead(asr);
            }
            catch (Exception e)
            {
                this.OnDisconnected(e.Message);
                return;
            }
            if (count == 0)
            {
                this.OnDisconnected("Closed by the remote host");
                return;
            }
            byte[] data = new byte[count];
            Array.Copy(this.Buffer, data, count);
            if (this.Status != null)
            {
                this.Status.OnState(NetworkEvent.Received, new SocketEventInfo { DataType = typeof(byte[]).ToString(), Data = data });
            }
            this.Read();
        }

        /// <summary>
        /// The socket is closed before Status hears of the disconnect.
        /// </summary>
        protected virtual void OnDisconnected(string msg)
        {
            this.Close();
            if (this.Status != null)
            {
                this.Status.OnState(NetworkEvent.Disconnected, new SocketEventInfo { DataType = typeof(string).ToString(), Data = msg });
            }
        }
    }
}
