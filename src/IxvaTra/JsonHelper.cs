using System;
using UnityEngine;

namespace IxvaTra
{
  /// <summary>
  /// JSON through Unity's JsonUtility, so only public fields are kept.
  /// </summary>
  public static class JsonHelper
  {
    public static string Serialize(object obj)
    {
      return JsonUtility.ToJson(obj);
    }

    /// <summary>
    /// A blank or malformed string gives default(T) instead of an exception.
    /// </summary>
    public static T Deserialize<T>(string json)
    {
      try
      {
        return JsonUtility.FromJson<T>(json);
      }
      catch (Exception)
      {
        return default(T);
      }
    }
  }
}
