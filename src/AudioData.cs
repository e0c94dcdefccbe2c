/*
 * Static cache of every AudioClip under the Resources folder AudioClip, keyed by clip name and
 * built on first access. The Add and Remove methods edit the field directly, so Init or
 * AllAudioClipDic must have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class AudioData 
{
    private static Dictionary<string, AudioClip> allAudioClipDic;
    public static Dictionary<string, AudioClip> AllAudioClipDic
    {
        get
        {
            if (allAudioClipDic == null)
            {
                Init();
            }
            return allAudioClipDic;
        }
    }

    public static void Init()
    {
        if (allAudioClipDic == null)
        {
            // Clips with the same name overwrite each other, so the last one loaded wins; the
            // property access below does not recurse because the field is already assigned.
            List<AudioClip> tempList = new List<AudioClip>(Resources.LoadAll<AudioClip>("AudioClip"));
            allAudioClipDic = new Dictionary<string, AudioClip>();
            for (int i = 0; i < tempList.Count; i++)
            {
                AudioClip Clip = tempList[i];
                AllAudioClipDic[Clip.name] = Clip;
            }
        }
    }

    /// <summary>
    /// 按音乐名 后写入并覆盖
    /// </summary>
    /// <param name="str"></param>
    /// <param name="auc"></param>
    public static void AddAudioClipDic(string str,AudioClip auc)
    {
        allAudioClipDic[str] = auc;
    }
    /// <summary>
    /// 按音乐 后写入并覆盖
    /// </summary>
    /// <param name="str"></param>
    /// <param name="auc"></param>
    public static void AddAudioClipDic(AudioClip auc,string str)
    {
        // Drops every key currently mapped to this clip, so it ends up under the single name str;
        // a clip stored as A and B becomes stored only as str.
        List<string> allTemp = allAudioClipDic.Where(q => q.Value == auc).Select(q => q.Key).ToList();
        if (allTemp.Count > 0)
        {
            for (int i = 0; i < allTemp.Count; i++)
            {
                allAudioClipDic.Remove(allTemp[i]);
            }
        }
        allAudioClipDic[str] = auc;
    }

    public static void RemoveAudioClipDic(string str)
    {
        if (allAudioClipDic.ContainsKey(str))
        {
            allAudioClipDic.Remove(str);
        }
    }
}
