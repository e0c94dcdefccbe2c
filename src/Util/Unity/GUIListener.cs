/*
 * Forwards Unity's immediate-mode GUI callback to a single Listener.
 */
using UnityEngine;

namespace Util.Unity
{
  public class GUIListener : MonoBehaviour
  {
    #region Public Properties

    public Listener _OnGUI { get; private set; }
    #endregion

    #region Constructor
    public GUIListener()
    {
      _OnGUI = new Listener();
    }
    #endregion

    #region UnityEvents

    /// <summary>
    /// Can run several times per frame, once per GUI event.
    /// </summary>
    void OnGUI()
    {
      if(_OnGUI != null)
        _OnGUI.Invoke();
    }
    #endregion
  }
}
