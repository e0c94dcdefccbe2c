// Stand-in for the Android app's Java class IxvaTra.Util.SystemInteractor (not rebuilt here): the
// platform side of the game's IxvaTra.SystemInteractor. Recept takes the JSON of an InteractionData
// ({"Type","Contens"}) and answers a login or share request through UnitySendMessage to GameObject
// "SystemInteractor", method Receive. Other types get no answer.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using AndroidHost.com.unity3d.player;

namespace AndroidHost.IxvaTra.Util
{
  public static class SystemInteractor
  {
    public static void Recept(string contents)
    {
      JsonNode data = JsonNode.Parse(contents);
      string type = (string)data?["Type"];
      JsonNode request = string.IsNullOrEmpty((string)data?["Contens"]) ? null : JsonNode.Parse((string)data["Contens"]);

      if (type == "InteractionType_Request_PlatformLogin")
      {
        bool testMode = (bool?)request?["TestMode"] ?? false;
        string platform = (string)request?["Platform"];
        // Only the test mode logs in here (a test user); a real platform login is cancelled.
        JsonObject response = testMode
          ? new JsonObject { ["Code"] = 0, ["Platform"] = platform, ["UserId"] = "test-user-" + platform,
              ["Token"] = "test-token-" + platform, ["NickName"] = "Tester", ["Head"] = "" }
          : new JsonObject { ["Code"] = 10001, ["Platform"] = platform };
        Answer("InteractionType_Response_PlatformLogin", response);
      }
      else if (type == "InteractionType_Request_Share")
      {
        Answer("InteractionType_Response_Share", new JsonObject { ["Code"] = 0 });
      }
    }

    private static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    private static void Answer(string type, JsonObject contens) =>
      UnityPlayer.UnitySendMessage("SystemInteractor", "Receive",
        new JsonObject { ["Type"] = type, ["Contens"] = contens.ToJsonString(Plain) }.ToJsonString(Plain));
  }
}
