namespace Util.Interface
{
    /// <summary>
    /// A timer; Util.Systems.Timer implements it.
    /// </summary>
    public interface ITimer
    {
    }
}
