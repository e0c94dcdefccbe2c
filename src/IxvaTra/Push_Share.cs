using System;

namespace IxvaTra
{
  /// <summary>
  /// 一次对端推送
  /// </summary>
  [Serializable]
  public class Push_Share
  {
    /// <summary>
    /// 推送编码
    /// <para>0: 有玩家在本次分享中，玩家加入短期会话</para>
    /// </summary>
    public long Code;
    /// <summary>
    /// 短期会话ID
    /// <para>xxx_yyy_zzz</para>
    /// </summary>
    public string RoomId;
  }
}
