using System;


namespace IxvaTra
{
  /// <summary>
  /// 一次请求
  /// </summary>
  [Serializable]
  public class Request_Share
  {
    /// <summary>
    /// 标题
    /// </summary>
    public string Title;
    /// <summary>
    /// 描述
    /// </summary>
    public string Content;
    /// <summary>
    /// 缩略图
    /// </summary>
    public string Cover;
    /// <summary>
    /// 链接
    /// </summary>
    public string Url;
  }
}
