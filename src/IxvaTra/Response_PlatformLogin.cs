using System;

namespace IxvaTra
{
  /// <summary>
  /// 一次响应
  /// </summary>
  [Serializable]
  public class Response_PlatformLogin
  {
    /// <summary>
    /// 响应编码
    /// <para>10001: 撤销</para>
    /// </summary>
    public long Code;

    /// <summary>
    /// 响应的平台
    /// </summary>
    public string Platform;

    /// <summary>
    /// 用户ID
    /// </summary>
    public string UserId;
    /// <summary>
    /// 权限票据
    /// </summary>
    public string Token;
    /// <summary>
    /// 游戏展示给所有玩家的昵称
    /// </summary>
    public string NickName;
    /// <summary>
    /// 游戏展示给所有玩家的头像
    /// </summary>
    public string Head;
  }
}
