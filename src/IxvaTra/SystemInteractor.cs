using System.Collections.Generic;
using UnityEngine;

namespace IxvaTra
{
  /// <summary>
  /// 系统交互机
  /// </summary>
  public class SystemInteractor : MonoBehaviour, ISystemInteractor
  {
    /// <summary>
    /// Assigned in Awake, so this is null until the component has woken. A later instance replaces
    /// it.
    /// </summary>
    public static SystemInteractor Inst { get; private set; }

    /// <summary>
    /// 静态Java调用设备
    /// </summary>
    private AndroidJavaClass JC;
    /// <summary>
    /// 代表了主Activity
    /// </summary>
    private AndroidJavaObject JO;
    /// <summary>
    /// 阅读缓存
    /// </summary>
    private Queue<string> AllContents = new Queue<string>();
    /// <summary>
    /// 全部的消息处理器
    /// </summary>
    private List<ISystemInteractorMessageHandler> AllListener = new List<ISystemInteractorMessageHandler>();

    public void AddListener(ISystemInteractorMessageHandler handler)
    {
      AllListener.Add(handler);
    }
    public void RemoveListener(ISystemInteractorMessageHandler handler)
    {
      AllListener.Remove(handler);
    }

    /// <summary>
    /// 发送
    /// </summary>
    /// <param name="data"></param>
    public void Send(InteractionData data)
    {
      Send(JsonHelper.Serialize(data));
    }
    /// <summary>
    /// 发送
    /// </summary>
    /// <param name="contents"></param>
    public void Send(string contents)
    {
      // Calls the static Java method Recept on the host class. JC is assigned in Start, so this
      // must not run before Start.
      JC.CallStatic("Recept", contents);
    }
    /// <summary>
    /// 接收
    /// </summary>
    /// <param name="contents"></param>
    public void Receive(string contents)
    {
      Debug.Log("Receive: " + contents);
      // Receive and Update share AllContents only under this lock.
      lock (this)
      {
        AllContents.Enqueue(contents);
      }
    }

    private void Awake()
    {
      Inst = this;
      // 想穿过场景 ，所以不能挂在场景上
      DontDestroyOnLoad(gameObject);
    }
    // Use this for initialization
    void Start()
    {
      // This name must match the host app's Java class exactly, or every Send fails.
      JC = AndroidHelper.GetJavaClass("IxvaTra.Util.SystemInteractor");
    }

    // Update is called once per frame
    void Update()
    {
      // 处理一次
      lock (this)
      {
        // 从缓存中读取一个任务
        while (AllContents.Count > 0)
        {
          var contents = AllContents.Dequeue();
          // Null or empty messages are dropped without reaching any listener.
          if (string.IsNullOrEmpty(contents))
            continue;

          var data = JsonHelper.Deserialize<InteractionData>(contents);

          // 对各种消息做分发
          for (int j = 0; j < AllListener.Count; j++)
          {
            var listener = AllListener[j];
            // Null entries in the listener list are skipped, not removed.
            if (listener != null)
              listener.OnInteract(data);
          }
        }
      }
    }
  }
}
