/*
 * Forwards Unity's per-frame and physics-step callbacks to three Listener properties.
 */
using UnityEngine;

namespace Util.Unity
{
  public class UpdateListener : MonoBehaviour
  {
    #region Public Properties

    public Listener _Update { get; private set; }

    public Listener _LateUpdate { get; private set; }

    public Listener _FixedUpdate { get; private set; }
    #endregion

    #region Constructor
    public UpdateListener()
    {
      _Update = new Listener();
      _LateUpdate = new Listener();
      _FixedUpdate = new Listener();
    }
    #endregion

    #region UnityEvents

    void Update()
    {
      if(_Update != null)
        _Update.Invoke();
    }

    /// <summary>
    /// Runs after every script's Update in the same frame.
    /// </summary>
    void LateUpdate()
    {
      if(_LateUpdate != null)
        _LateUpdate.Invoke();
    }

    /// <summary>
    /// Runs per fixed physics step, so it can fire zero or several times in one frame.
    /// </summary>
    void FixedUpdate()
    {
      if(_FixedUpdate != null)
        _FixedUpdate.Invoke();
    }
    #endregion
  }
}
