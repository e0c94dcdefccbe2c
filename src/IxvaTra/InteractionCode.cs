using System;
using System.Collections.Generic;

namespace IxvaTra
{
  /// <summary>
  /// 错误编码
  /// </summary>
  public class InteractionCode
  {
    /// <summary>
    /// 成功
    /// </summary>
    public static long _0 = 0;

    // 1万以外: 系统级错误编码
    /// <summary>
    /// 登录, 撤销
    /// </summary>
    public static long _10001 = 10001;




    /// <summary>
    /// 通过平台的错误编码，获得可读的错误信息. 应该提供大部分的平台适配
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public static string Code2Desc(long code)
    {
      // 系统调用的时候再加载描述，不要在编译器就构造这个数组.
      if (Inst == null)
      {
        // Descriptions are filled on the first call, not when the class loads.
        Inst = new InteractionCode();
        // 适配 系统编码
        Inst.AllCode.Add(_0, "正常");
        Inst.AllCode.Add(_10001, "登录, 撤销");
      }

      // An unknown code throws rather than returning a fallback text, so every code a caller may
      // pass needs an entry here.
      if (Inst.AllCode.ContainsKey(code))
        return Inst.AllCode[code];

      throw new Exception(string.Format("There is no desc about code: {0}", code));
    }
    /// <summary>
    /// 编码代表成功
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public static bool Succeed(long code)
    {
      // Only 0 counts as success; every other code, including 10001, is a failure.
      return code == 0;
    }

    private Dictionary<long, string> AllCode = new Dictionary<long, string>();
    private static InteractionCode Inst { get; set; }
  }
}
