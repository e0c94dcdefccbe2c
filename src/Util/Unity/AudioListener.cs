/*
 * Forwards the audio filter callback's sample buffer and channel count to one Listener.
 */
using UnityEngine;

namespace Util.Unity
{
  public class AudioListener : MonoBehaviour
  {
    #region Public Properties

    public Listener<float[], int> _OnAudioFilterRead { get; private set; }
    #endregion

    #region Constructor
    public AudioListener()
    {
      _OnAudioFilterRead = new Listener<float[], int>();
    }
    #endregion

    #region UnityEvents

    /// <summary>
    /// Runs on the audio thread; samples are interleaved by channel and edits to data change the
    /// output.
    /// </summary>
    void OnAudioFilterRead(float[] data, int channels)
    {
      if(_OnAudioFilterRead != null)
        _OnAudioFilterRead.Invoke(data, channels);
    }
    #endregion
  }
}
