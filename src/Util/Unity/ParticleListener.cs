/*
 * Passes particle collisions on as this GameObject paired with the other one.
 */
using UnityEngine;

namespace Util.Unity
{
  public class ParticleListener : MonoBehaviour
  {
    #region Public Properties

    public Listener<GameObject, GameObject> _OnParticleCollision { get; private set; }
    #endregion

    #region Constructor
    public ParticleListener()
    {
      _OnParticleCollision = new Listener<GameObject, GameObject>();
    }
    #endregion

    #region UnityEvents

    /// <summary>
    /// Unity sends this both to the particle system's object and to the object its particles hit.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
      if(_OnParticleCollision != null)
        _OnParticleCollision.Invoke(gameObject, other);
    }
    #endregion
  }
}
