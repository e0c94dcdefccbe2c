/*
 * Forwards 3D trigger and collision messages, joint breaks and CharacterController hits to
 * Listener properties, always passing this GameObject first. Trigger and collision enter and stay
 * also record the other object in Other, and each matching exit clears it, so Other holds the
 * object from the most recent enter or stay message, or null after any exit.
 */
using UnityEngine;

namespace Util.Unity
{
  public class PhysicsListener : MonoBehaviour
  {
    #region Public Properties

    public Listener<GameObject, GameObject> _OnTriggerEnter { get; private set; }

    public Listener<GameObject, GameObject> _OnTriggerStay { get; private set; }

    public Listener<GameObject, GameObject> _OnTriggerExit { get; private set; }

    public Listener<GameObject, GameObject> _OnCollisionEnter { get; private set; }

    public Listener<GameObject, GameObject> _OnCollisionStay { get; private set; }

    public Listener<GameObject, GameObject> _OnCollisionExit { get; private set; }

    public Listener<GameObject, float> _OnJointBreak { get; private set; }

    public Listener<GameObject, Joint2D> _OnJointBreak2D { get; private set; }

    public Listener<GameObject, ControllerColliderHit> _OnControllerColliderHit { get; private set; }

    /// <summary>
    /// With several contacts at once this follows the latest message only; an exit from one object
    /// clears it even while another is still touching.
    /// </summary>
    public GameObject Other { get; private set; }
    #endregion

    #region Constructor
    public PhysicsListener()
    {
      _OnTriggerEnter = new Listener<GameObject, GameObject>();
      _OnTriggerStay = new Listener<GameObject, GameObject>();
      _OnTriggerExit = new Listener<GameObject, GameObject>();
      _OnCollisionEnter = new Listener<GameObject, GameObject>();
      _OnCollisionStay = new Listener<GameObject, GameObject>();
      _OnCollisionExit = new Listener<GameObject, GameObject>();
      _OnJointBreak = new Listener<GameObject, float>();
      _OnJointBreak2D = new Listener<GameObject, Joint2D>();
      _OnControllerColliderHit = new Listener<GameObject, ControllerColliderHit>();
      Other = null;
    }
    #endregion

    #region UnityEvents

    /// <summary>
    /// Needs a Collider marked as trigger on one side and a Rigidbody on at least one side; 2D
    /// triggers do not reach this method.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
      Other = other.gameObject;
      if(_OnTriggerEnter != null)
        _OnTriggerEnter.Invoke(gameObject, other.gameObject);
    }

    void OnTriggerStay(Collider other)
    {
      Other = other.gameObject;
      if(_OnTriggerStay != null)
        _OnTriggerStay.Invoke(gameObject, other.gameObject);
    }

    void OnTriggerExit(Collider other)
    {
      // Cleared before invoking, so exit subscribers read Other as null and must use the second
      // argument.
      Other = null;
      if(_OnTriggerExit != null)
        _OnTriggerExit.Invoke(gameObject, other.gameObject);
    }

    /// <summary>
    /// Only the Collision's gameObject is forwarded, so contact points and impulse are not passed
    /// on.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
      Other = collision.gameObject;
      if(_OnCollisionEnter != null)
        _OnCollisionEnter.Invoke(gameObject, collision.gameObject);
    }

    void OnCollisionStay(Collision collision)
    {
      Other = collision.gameObject;
      if(_OnCollisionStay != null)
        _OnCollisionStay.Invoke(gameObject, collision.gameObject);
    }

    void OnCollisionExit(Collision collision)
    {
      Other = null;
      if(_OnCollisionExit != null)
        _OnCollisionExit.Invoke(gameObject, collision.gameObject);
    }

    /// <summary>
    /// Joint breaks, 2D joints and controller hits leave Other unchanged.
    /// </summary>
    void OnJointBreak(float breakForce)
    {
      if(_OnJointBreak != null)
        _OnJointBreak.Invoke(gameObject, breakForce);
    }

    void OnJointBreak2D(Joint2D joint)
    {
      if(_OnJointBreak2D != null)
        _OnJointBreak2D.Invoke(gameObject, joint);
    }

    /// <summary>
    /// Sent only when a CharacterController on this GameObject hits a collider while moving through
    /// Move.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
      if(_OnControllerColliderHit != null)
        _OnControllerColliderHit.Invoke(gameObject, hit);
    }
    #endregion
  }
}
