/*
 * Static helpers for sound effects, background sound and vibration, each gated by the player's
 * saved settings. Sounds play on pooled AudioSource objects popped from StackManager; each is
 * given a PushAct that pushes it back onto its pool.
 */
using UnityEngine;

public class AudioManager
{
    /// <summary>
    /// Last object started by PlayBgVoice; StopVoice stops only this one.
    /// </summary>
    public static GameObject AudioBgSource;
	
	public AudioManager() { }
	
    public static void PlayVoice(string audioName,float v =0)
    {
        if (!Game.instance.GetData().isCanPlaySound)
        {
            return;
        }
        if (!Game.allObjPropertyDic.ContainsKey("AudioSource"))
        {
            Game.allObjPropertyDic["AudioSource"] = new ObjProperty("AudioSource", Resources.Load<GameObject>("AudioSource"));
        }
        GameObject go = StackManager.GameObjectPop("AudioSource");
        go.GetComponent<Audio>().PushAct = () =>
        {
            StackManager.GameObjectPush(go);
        };
        // A volume of 0 means the default, so it becomes 1; silence cannot be requested this way.
        if (v == 0)
        {
            v = 1;
        }
        go.GetComponent<Audio>().PlayAudio(AudioData.AllAudioClipDic[audioName], v);
    }

    public static void PhoneShake()
    {
        if (!Game.instance.GetData().isCanShake)
        {
            return;
        }

        Handheld.Vibrate();
    }

    public static void PlayBgVoice(string audioName, float v = 0)
    {
        if (!Game.instance.GetData().isCanPlaySound)
        {
            return;
        }
        // Background sounds get one pool per audio name, all built from the same AudioSource
        // prefab.
        if (!Game.allObjPropertyDic.ContainsKey(audioName))
        {
            Game.allObjPropertyDic[audioName] = new ObjProperty(audioName,Resources.Load<GameObject>("AudioSource"));
        }
        GameObject go = StackManager.GameObjectPop(audioName);
        AudioBgSource = go;
            go.GetComponent<Audio>().PushAct = () => {
                StackManager.GameObjectPush(go);
            };
        if (v == 0)
        {
            v = 1;
        }
        go.GetComponent<Audio>().PlayAudio(AudioData.AllAudioClipDic[audioName], v,true);
    }

    public static void StopVoice(string audioName)
    {
        // audioName is not used; whatever PlayBgVoice started last is stopped.
        if (AudioBgSource != null)
        {
            AudioBgSource.GetComponent<Audio>().StopAus();
        }
    }

}
