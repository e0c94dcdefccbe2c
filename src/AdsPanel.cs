/*
 * Timed panel that shows the current score and a 15-second countdown, with two buttons: skip, or a
 * rebirth that plays an ad through the native object behind UnityRecive.Jo. UIManager opens it and
 * passes actions in allAct; the action at index 1 runs on skip or when the countdown expires.
 * OnEnter sets the tip text, builds the widgets once, then starts IeTimeDown. Every exit goes
 * through Dis, which hides the panel through UIManager once and clears allAct.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdsPanel : BaseView 
{
    
	private Transform thisTrans;
    private Button skipBtn;
    private Button rebornBtn;
    private Text timeText;
    private Text thisScore;
    private bool isPlay;
    /// <summary>
    /// Set once Dis has run, so a second exit path does nothing; Init resets it on each entry.
    /// </summary>
    private bool isDoDie;

    private string tipStr;


    private Action tempAct;

    public AdsPanel() { }

    public override void OnEnter()
    {
        base.OnEnter();
        // Runs before Init so tipStr is ready for the first countdown text; it finds the skip
        // button by path itself, so it does not need Init's cached fields.
        ChangeLanguage();
        Init();
        // Started by name; the button handlers call StopAllCoroutines, so after a click this
        // coroutine never reaches its own call to allAct[1].
        StartCoroutine("IeTimeDown");
    }

    public override void OnPause()
    {
        base.OnPause();
        gameObject.SetActive(false);
    }

    private void Init()
    {
        // Widget lookup, listeners and screen scaling happen only on the first entry; the score
        // text and flags below are refreshed on every entry.
        if (thisTrans == null)
        {
            thisTrans = this.transform;
            thisTrans.Find("Mask").GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width,Screen.height);
            skipBtn = thisTrans.Find("Content/SkipBtn").GetComponent<Button>();
            skipBtn.onClick.RemoveAllListeners();
            skipBtn.onClick.AddListener(()=> {
                if(allAct.Length > 1)
                {
                    Debug.Log("---------");
                    allAct[1]();
                }
                StopAllCoroutines();
                Dis();
            });
            rebornBtn = thisTrans.Find("Content/RebornBtn").GetComponent<Button>();
            rebornBtn.onClick.RemoveAllListeners();
            rebornBtn.onClick.AddListener(()=> {

                // The three ad kinds are checked in the order long video, short video,
                // interstitial, and the first ready one plays; the interstitial is requested even
                // when none reports ready, and nothing plays unless at least two actions were
                // passed.
                bool hasLongVideoReady = UnityRecive.Jo.Call<bool>("LongVideoHasReady");
                bool hasShortVideoReady = UnityRecive.Jo.Call<bool>("ShortVideoHasReady");
                bool hasInterstitiwisReady = UnityRecive.Jo.Call<bool>("InterstitiwisHasReady");

                if (allAct.Length > 1)
                {
                  
                    if (hasLongVideoReady)
                    {
                        UnityRecive.Jo.Call("PlayLongVideo");
                    }
                    else if (hasShortVideoReady)
                    {
                        UnityRecive.Jo.Call("PlayShortVideo");
                    }
                    else
                    {
                        UnityRecive.Jo.Call("PlayInterstitiwis"); 
                    }
                }

                // The countdown is stopped directly, so Dis here hides the panel without running
                // allAct[1].
                isPlay = true;
                StopAllCoroutines();
                Dis();
            });

            timeText = thisTrans.Find("Content/Time").GetComponent<Text>();
            thisScore = thisTrans.Find("Content/Score").GetComponent<Text>();

            // GetComponentsInChildren includes the panel's own transform, so the root is scaled
            // too. Score, Time and Mask are skipped there; Score and Time go through the
            // single-Transform overload instead, which a lone Transform argument selects over the
            // params form.
            AdaptatioScreen(thisTrans.GetComponentsInChildren<Transform>());
            AdaptatioScreen(timeText.transform);
            AdaptatioScreen(thisScore.transform);
        }

        thisScore.text = Game.instance.GetData().ThisLocalScore.ToString()+"M";
    
        isPlay = false;
        isDoDie = false;
    }

    private IEnumerator IeTimeDown()
    {
        // Trace: 15 is shown, then each pass decrements and shows 14, 13 … 0, waiting one second
        // after each, so the loop ends about 15 seconds later unless isPlay is set.
        float tempTime = 15;
        timeText.text = tipStr+"（"+tempTime.ToString()+"）";
        while(tempTime > 0 && !isPlay)
        {
            tempTime--;
            timeText.text = tipStr + "（" + tempTime.ToString() + "）";
            yield return new WaitForSeconds(1);
        }
        timeText.text ="（0)";

        // Expiry counts as skipping: the second action runs before the panel closes.
        if (allAct.Length > 1)
        {
            allAct[1]();
        }

        if (!isPlay)
        {
            Dis();
        }
    }

    private void Dis()
    {
        if (isDoDie)
        {
            return;
        }
        isDoDie = true;

        Game.instance.GetUIManager().UIActive(this,false);

        if(allAct.Length >0)
        {
            allAct = null;
        }
    }

    private void AdaptatioScreen(params Transform[] allTrans)
    {
        if (allTrans.Length <= 0)
        {
            return;
        }

        ScreenHelp tempScreenHelper = Game.instance.GetScreenHelp();
        // The uniform factor is the smaller axis ratio, so scaled elements fit the tighter axis;
        // on a 750x2668 screen the ratios are 1 and 2, so scale is 1.
        float scale = tempScreenHelper.widthTimesBestScreen <= tempScreenHelper.heightTimesBestScreen ? tempScreenHelper.widthTimesBestScreen : tempScreenHelper.heightTimesBestScreen;
        for (int i = 0; i < allTrans.Length; i++)
        {
            Transform temp = allTrans[i];
            if (temp.name == "Score" || temp.name == "Time" || temp.name=="Mask")
            {
                continue;
            }

            temp.localPosition *= scale;
            temp.GetComponent<RectTransform>().sizeDelta *= scale;
        }
    }

    /// <summary>
    /// Position scales by the smaller ratio, as in the other overload, but size stretches each axis
    /// by its own ratio; on a 750x2668 screen a 100x50 element becomes 100x100.
    /// </summary>
    private void AdaptatioScreen(Transform Trans)
{
        ScreenHelp tempScreenHelper = Game.instance.GetScreenHelp();
        Vector2 tempContentBgSize = Trans.GetComponent<RectTransform>().sizeDelta;
        float scale = tempScreenHelper.widthTimesBestScreen <= tempScreenHelper.heightTimesBestScreen ? tempScreenHelper.widthTimesBestScreen : tempScreenHelper.heightTimesBestScreen;
        Trans.localPosition *= scale;
        Trans.GetComponent<RectTransform>().sizeDelta = new Vector2(tempContentBgSize.x * tempScreenHelper.widthTimesBestScreen, tempContentBgSize.y * tempScreenHelper.heightTimesBestScreen);
    }

    public override void ChangeLanguage()
    {
        // Reapplies only when the saved language differs from the one last applied to this panel.
        if (string.IsNullOrEmpty(thisPanelLanguage) || thisPanelLanguage != Game.instance.GetData().language)
        {
            LanguageHelper.ChangeLanguage(new Image[] {
            transform.Find("Content/SkipBtn").GetComponent<Image>()
        });
        tipStr = Game.instance.GetData().language == "English" ? "Continue" : "观看视频立即复活";
        thisPanelLanguage = Game.instance.GetData().language;
        }
    }
}
