/*
 * Holds the type tags for login and share messages: a request and a response for each, plus a push
 * for share.
 */
namespace IxvaTra
{
  /// <summary>
  /// 本系统支持的交互类型
  /// </summary>
  public class InteractionType
  {
    public static string Request_PlatformLogin = "InteractionType_Request_PlatformLogin";
    public static string Response_PlatformLogin = "InteractionType_Response_PlatformLogin";

    public static string Request_Share = "InteractionType_Request_Share";
    public static string Response_Share = "InteractionType_Response_Share";
    public static string Push_Share = "InteractionType_Push_Share";
  }
}
