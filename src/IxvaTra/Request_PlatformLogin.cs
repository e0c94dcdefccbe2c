using System;

namespace IxvaTra
{
  /// <summary>
  /// 一次请求
  /// </summary>
  [Serializable]
  public class Request_PlatformLogin
  {
    /// <summary>
    /// 模拟数据
    /// </summary>
    public bool TestMode;
    /// <summary>
    /// 登录的平台
    /// </summary>
    public string Platform;
  }
}
