/*
 * Turns Unity's application focus, pause and quit messages into calls on three Listener properties
 * created at construction.
 */
using UnityEngine;

namespace Util.Unity
{
  public class ApplicationListener : MonoBehaviour
  {
    #region Public Properties

    public Listener _OnApplicationFocus { get; private set; }

    public Listener _OnApplicationPause { get; private set; }

    public Listener _OnApplicationQuit { get; private set; }
    #endregion

    #region Constructor
    public ApplicationListener()
    {
      _OnApplicationFocus = new Listener();
      _OnApplicationPause = new Listener();
      _OnApplicationQuit = new Listener();
    }
    #endregion

    #region UnityEvents

    /// <summary>
    /// The focus flag is not forwarded, so subscribers fire the same way when focus is gained or
    /// lost.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
      if(_OnApplicationFocus != null)
        _OnApplicationFocus.Invoke();
    }

    /// <summary>
    /// Likewise the pause flag is dropped; pausing and resuming both fire the listener.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
      if(_OnApplicationPause != null)
        _OnApplicationPause.Invoke();
    }

    void OnApplicationQuit()
    {
      if(_OnApplicationQuit != null)
        _OnApplicationQuit.Invoke();
    }
    #endregion
  }
}
