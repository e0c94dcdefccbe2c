/*
 * Relays the Animator's IK and root-motion callbacks on this GameObject to Listener objects that
 * other code subscribes to.
 */
using UnityEngine;

namespace Util.Unity
{
  public class AnimatorListener : MonoBehaviour
  {
    #region Public Properties

    public Listener<int> _OnAnimatorIK { get; private set; }

    public Listener _OnAnimatorMove { get; private set; }
    #endregion

    #region Constructor
    public AnimatorListener()
    {
      _OnAnimatorIK = new Listener<int>();
      _OnAnimatorMove = new Listener();
    }
    #endregion

    #region UnityEvents

    void OnAnimatorIK(int layerIndex)
    {
      if(_OnAnimatorIK != null)
        _OnAnimatorIK.Invoke(layerIndex);
    }

    /// <summary>
    /// Defining this method leaves root motion to subscribers instead of having the Animator apply
    /// it.
    /// </summary>
    void OnAnimatorMove()
    {
      if(_OnAnimatorMove != null)
        _OnAnimatorMove.Invoke();
    }
    #endregion
  }
}
