namespace Util.Network
{
    /// <summary>
    /// What an IStatus is told: Data, and DataType naming its type (typeof(...).ToString()).
    /// </summary>
    public class SocketEventInfo
    {
        public string DataType;
        public object Data;
    }
}
