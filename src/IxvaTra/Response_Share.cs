using System;

namespace IxvaTra
{
  /// <summary>
  /// 一次响应
  /// </summary>
  [Serializable]
  public class Response_Share
  {
    /// <summary>
    /// 响应编码
    /// </summary>
    public long Code;
  }
}
