/*
 * Player settings, scores and counters that Game serializes to JSON and keeps in PlayerPrefs.
 */
using System;
using UnityEngine;

[Serializable]
public class NeedSaveData
{
    public bool isCanPlaySound ;
    public bool isCanShake ;
    public float thisLocalScore { get; set; }
    public int ThisLocalScore {
        // The cast happens before dividing, so this is integer division by screen height; 5000.7
        // on a 1920-pixel screen gives 2.
        get { return (int)thisLocalScore / Screen.height; }
    }
    public float thisHigestScore;
    public int ThisHigestScore
    {
        get { return (int)thisHigestScore / Screen.height; }
    }
    public int onEnterTimes ;
    public int gameStartTimes;

    public string language;

    public NeedSaveData()
    {
        isCanPlaySound = true;
        isCanShake = true;
        thisLocalScore = 0;
        thisHigestScore = 0;
        onEnterTimes = 0;
        gameStartTimes = 0;
        // Any Chinese system language variant selects Chinese; every other language falls back to
        // English.
        language = Application.systemLanguage.ToString().Contains("Chinese") ? "Chinese" : "English";
    }
}
