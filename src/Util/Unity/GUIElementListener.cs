/*
 * Relays mouse messages that Unity sends when the pointer interacts with this GameObject's
 * collider to seven Listener properties, one per message.
 */
using UnityEngine;

namespace Util.Unity
{
  public class GUIElementListener : MonoBehaviour
  {
    #region Public Properties

    public Listener _OnMouseDown { get; private set; }
    public Listener _OnMouseDrag { get; private set; }
    public Listener _OnMouseEnter { get; private set; }
    public Listener _OnMouseExit { get; private set; }
    public Listener _OnMouseOver { get; private set; }
    public Listener _OnMouseUp { get; private set; }
    public Listener _OnMouseUpAsButton { get; private set; }
    #endregion

    #region Constructor
    public GUIElementListener()
    {
      _OnMouseDown = new Listener();
      _OnMouseDrag = new Listener();
      _OnMouseEnter = new Listener();
      _OnMouseExit = new Listener();
      _OnMouseOver = new Listener();
      _OnMouseUp = new Listener();
      _OnMouseUpAsButton = new Listener();
    }
    #endregion

    #region UnityEvents

    void OnMouseDown()
    {
      if(_OnMouseDown != null)
        _OnMouseDown.Invoke();
    }

    /// <summary>
    /// Fires every frame while the button stays held after a press that began on this object.
    /// </summary>
    void OnMouseDrag()
    {
      if(_OnMouseDrag != null)
        _OnMouseDrag.Invoke();
    }

    void OnMouseEnter()
    {
      if(_OnMouseEnter != null)
        _OnMouseEnter.Invoke();
    }

    void OnMouseExit()
    {
      if(_OnMouseExit != null)
        _OnMouseExit.Invoke();
    }

    /// <summary>
    /// Fires every frame the pointer stays over the object, unlike Enter and Exit, which fire once
    /// per transition.
    /// </summary>
    void OnMouseOver()
    {
      if(_OnMouseOver != null)
        _OnMouseOver.Invoke();
    }

    void OnMouseUp()
    {
      if(_OnMouseUp != null)
        _OnMouseUp.Invoke();
    }

    /// <summary>
    /// Fires only when the button is released over the same object it was pressed on.
    /// </summary>
    void OnMouseUpAsButton()
    {
      if(_OnMouseUpAsButton != null)
        _OnMouseUpAsButton.Invoke();
    }
    #endregion
  }
}
