using UnityEngine;
using IxvaTra;

/// <summary>
/// The game's link to its platform. The Android side addresses the two receivers made here by
/// their GameObject names; both outlive scene loads, so they are made only once.
/// </summary>
public static class GameAgent
{
    public static void Init(bool logEnabled)
    {
        Debug.unityLogger.logEnabled = logEnabled;
        if (GameObject.Find("UnityRecive") == null)
        {
            new GameObject("UnityRecive").AddComponent<UnityRecive>();
        }
        if (GameObject.Find("SystemInteractor") == null)
        {
            new GameObject("SystemInteractor").AddComponent<SystemInteractor>();
        }
    }
}
