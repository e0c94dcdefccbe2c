/*
 * Exposes lifecycle and visibility messages of this component's GameObject as six Listener
 * properties, each fired from the Unity method of the same name.
 */
using UnityEngine;

namespace Util.Unity
{
  public class BehaviourListener : MonoBehaviour
  {
    #region Public Properties

    public Listener _Start { get; private set; }

    public Listener _OnDestroy { get; private set; }

    public Listener _OnEnable { get; private set; }

    public Listener _OnDisable { get; private set; }

    public Listener _OnBecameVisible { get; private set; }

    public Listener _OnBecameInvisible { get; private set; }
    #endregion

    #region Constructor
    public BehaviourListener()
    {
      _Start = new Listener();
      _OnDestroy = new Listener();
      _OnEnable = new Listener();
      _OnDisable = new Listener();
      _OnBecameVisible = new Listener();
      _OnBecameInvisible = new Listener();
    }
    #endregion

    #region UnityEvents

    /// <summary>
    /// Runs once, before the first frame update, and only if the component is enabled.
    /// </summary>
    void Start()
    {
      if(_Start != null)
        _Start.Invoke();
    }

    void OnDestroy()
    {
      if(_OnDestroy != null)
        _OnDestroy.Invoke();
    }

    /// <summary>
    /// Fires every time the component is enabled, including right after creation when it starts
    /// enabled.
    /// </summary>
    void OnEnable()
    {
      if(_OnEnable != null)
        _OnEnable.Invoke();
    }

    void OnDisable()
    {
      if(_OnDisable != null)
        _OnDisable.Invoke();
    }

    /// <summary>
    /// Visibility messages need a Renderer on this GameObject and count any camera, including the
    /// Scene view.
    /// </summary>
    void OnBecameVisible()
    {
      if(_OnBecameVisible != null)
        _OnBecameVisible.Invoke();
    }

    void OnBecameInvisible()
    {
      if(_OnBecameInvisible != null)
        _OnBecameInvisible.Invoke();
    }
    #endregion
  }
}
