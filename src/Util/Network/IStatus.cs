namespace Util.Network
{
    /// <summary>
    /// Hears what happens on a NetworkSocket.
    /// </summary>
    public interface IStatus
    {
        void OnState(NetworkEvent e, SocketEventInfo info);
    }
}
