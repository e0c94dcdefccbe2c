namespace Util.Network
{
    public enum NetworkEvent
    {
        Connected,
        Disconnected,
        /// <summary>
        /// Data arrived; SocketEventInfo.Data holds it as a byte[].
        /// </summary>
        Received
    }
}
