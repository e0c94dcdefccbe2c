/*
 * Forwards Unity's hierarchy-change messages for this GameObject's Transform to two Listener
 * properties.
 */
using UnityEngine;

namespace Util.Unity
{
  public class TransformListener : MonoBehaviour
  {
    #region Public Properties

    public Listener _OnTransformChildrenChanged { get; private set; }

    public Listener _OnTransformParentChanged { get; private set; }
    #endregion

    #region Constructor
    public TransformListener()
    {
      _OnTransformChildrenChanged = new Listener();
      _OnTransformParentChanged = new Listener();
    }
    #endregion

    #region UnityEvents

    /// <summary>
    /// Fires when a direct child is added to or removed from this Transform.
    /// </summary>
    void OnTransformChildrenChanged()
    {
      if(_OnTransformChildrenChanged != null)
        _OnTransformChildrenChanged.Invoke();
    }

    /// <summary>
    /// Fires when this Transform's parent changes.
    /// </summary>
    void OnTransformParentChanged()
    {
      if(_OnTransformParentChanged != null)
        _OnTransformParentChanged.Invoke();
    }
    #endregion
  }
}
