/*
 * Converts between RGBA bytes and eight-digit uppercase hex strings, e.g. (255, 128, 0, 255)
 * becomes "FF8000FF".
 */
using UnityEngine;

namespace Util.Unity
{
  public class ColorHelper
  {
    public static string ConvertColorTo16String(byte r, byte g, byte b, byte a)
    {
      return string.Format("{0}{1}{2}{3}", r.ToString("X2"), g.ToString("X2"), b.ToString("X2"), a.ToString("X2"));
    }

    /// <summary>
    /// Needs eight hex digits without '#'; shorter input throws ArgumentOutOfRangeException, bad
    /// digits FormatException.
    /// </summary>
    public static Color Convert16StringToColor(string _16Color)
    {
      return new Color32(
          System.Convert.ToByte(_16Color.Substring(0, 2), 16),
          System.Convert.ToByte(_16Color.Substring(2, 2), 16),
          System.Convert.ToByte(_16Color.Substring(4, 2), 16),
          System.Convert.ToByte(_16Color.Substring(6, 2), 16));
    }
  }
}
