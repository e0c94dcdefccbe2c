/*
 * Forwards camera and renderer callbacks to Listener properties; OnRenderImage alone passes data,
 * the source and destination textures.
 */
using UnityEngine;

namespace Util.Unity
{
  public class RenderListener : MonoBehaviour
  {
    #region Public Properties

    public Listener _OnPostRender { get; private set; }

    public Listener _OnPreCull { get; private set; }

    public Listener _OnPreRender { get; private set; }

    public Listener<RenderTexture, RenderTexture> _OnRenderImage { get; private set; }

    public Listener _OnRenderObject { get; private set; }

    public Listener _OnWillRenderObject { get; private set; }
    #endregion

    #region Constructor
    public RenderListener()
    {
      _OnPostRender = new Listener();
      _OnPreCull = new Listener();
      _OnPreRender = new Listener();
      _OnRenderImage = new Listener<RenderTexture, RenderTexture>();
      _OnRenderObject = new Listener();
      _OnWillRenderObject = new Listener();
    }
    #endregion

    #region UnityEvents

    /// <summary>
    /// Post-render, pre-cull and pre-render messages arrive only when this component sits on a
    /// Camera's GameObject.
    /// </summary>
    void OnPostRender()
    {
      if(_OnPostRender != null)
        _OnPostRender.Invoke();
    }

    void OnPreCull()
    {
      if(_OnPreCull != null)
        _OnPreCull.Invoke();
    }

    void OnPreRender()
    {
      if(_OnPreRender != null)
        _OnPreRender.Invoke();
    }

    /// <summary>
    /// Because this method exists, Unity routes the camera image through it, so the final image is
    /// whatever subscribers write into destination.
    /// </summary>
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
      if(_OnRenderImage != null)
        _OnRenderImage.Invoke(source, destination);
    }

    void OnRenderObject()
    {
      if(_OnRenderObject != null)
        _OnRenderObject.Invoke();
    }

    /// <summary>
    /// Called once for each camera that will render this object, and only if it has a Renderer and
    /// is visible to that camera.
    /// </summary>
    void OnWillRenderObject()
    {
      if(_OnWillRenderObject != null)
        _OnWillRenderObject.Invoke();
    }
    #endregion
  }
}
