/*
 * Runs a round of play on screen: it lays out the panel once, resets it for each round, and turns
 * distance moved into score while the backgrounds move. On death it shows a result screen, plays
 * an ad or revives the player. OnEnter and OnPause pair the ad callback subscriptions with the
 * panel's entry in Game.instance.allIPlayerOverList, which is how PlayerOver reaches it. SetInit
 * resets the shared GamingDataHelp and starts IePlusScore, which waits for the start mask click
 * before adding score. Both restart and revive run Dis, which returns spawned objects to
 * StackManager, and then SetInit.
 */
using IxvaTra;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static LanguageHelper;

public class GamingPanel : BaseView, AllInterFace.IPlayerOver
{
    /// <summary>
    /// Deaths are counted across rounds, and every third death plays an ad and resets the count.
    /// </summary>
    public int dieTimes;
    private Transform thisTrans;
    private Transform allControl;
    private Transform allBgTrans;
    private Transform allPlayerTrans;
    private Transform allFingerTrans;

    /// <summary>
    /// 提示图片
    /// </summary>
    private Transform tipsImage;
    private GameObject resultObj;
    private Transform bestScoreTrans;
    private Transform gamingScoreTrans;
    private Text thisScoreText;
    private Text bestScoreText;
    private Text gamingScoreText;
    private Sprite fingerImage;
    private Transform[] allPlayer = new Transform[2];
    private Transform[] allFinger = new Transform[2];

    private bool isDoPlayNewRecord;
    /// <summary>
    /// Set once the new-record line has been placed this round, so that it is placed only once.
    /// </summary>
    private bool isCreatNewRecordLin
    {
        get;
        set;
    }
    private Transform newRecordLin;
    private Transform newRecordAni;
    /// <summary>
    /// True after a revive in this round, so a later death goes straight to the result screen
    /// instead of offering another revive, unless it is a third death.
    /// </summary>
    private bool isResurgenceGame;
    private Transform gameStartMask;//开始游戏控件
    private Button backToStartPanelBtn;    //返回开始界面按钮
    private Button restartGameBtn;         //再来一局按钮

    public override void OnEnter()
    {
        base.OnEnter();
        ChangeLanguage();
        Init();
        SetInit();
        isResurgenceGame = false;
        UnityRecive.InterstitiwisResp += AndroidReceve;
        UnityRecive.ShortVideoResp += AndroidReceve;
        UnityRecive.LongVideoResp += LongReceve;
        // Moves the score panel up by half the screen height minus half its own height.
        gamingScoreTrans.localPosition = new Vector2(gamingScoreTrans.localPosition.x, (Screen.height - gamingScoreTrans.GetComponent<RectTransform>().sizeDelta.y) / 2);
    }
    public override void OnPause()
    {
        base.OnPause();
        Dis();
        Game.instance.allIPlayerOverList.Remove(this);
        UnityRecive.InterstitiwisResp -= AndroidReceve;
        UnityRecive.ShortVideoResp -= AndroidReceve;
        UnityRecive.LongVideoResp -= LongReceve;
        gameObject.SetActive(false);
    }

    private void SetInit()
    {
        // Zeroes the score before the coroutine starts; ResurgenceGame writes the old score back
        // afterwards.
        Game.instance.GetData().thisLocalScore = 0;
        gamingScoreText.text = "0M";
        isLogInAdsPanel = false;
        // A line left on a background tile from the last round is hidden and put back under the
        // player container.
        if (isCreatNewRecordLin)
        {
            isCreatNewRecordLin = false;
            newRecordLin.gameObject.SetActive(false);
            newRecordLin.transform.SetParent(allPlayerTrans);
            newRecordLin.transform.SetAsLastSibling();
        }
        isDoPlayNewRecord = false;
        gamingScoreText.text = string.Empty;
        gameStartMask.gameObject.SetActive(true);
        // The start hint shows only while gameStartTimes is 3 or less.
        tipsImage.gameObject.SetActive(Game.instance.GetData().gameStartTimes <= 3 ? true : false);
        resultObj.gameObject.SetActive(false);
        newRecordLin.transform.SetParent(allPlayerTrans);
        newRecordLin.transform.SetAsLastSibling();
        newRecordLin.GetComponent<Canvas>().sortingOrder = 2;
        for (int i = 0; i < 3; i++)
        {
            Transform tempTrans = Game.instance.GetGamingData().allBg[i];
            // Tiles are stacked one step of height - 4 apart, starting at 0.
            tempTrans.localPosition = new Vector2(0, i * (Game.instance.GetScreenHelp().height - 4));
        }

        for (int i = 0; i < 2; i++)
        {
            // Players start in lane 0 on each side, a sixth of the screen height below centre.
            allPlayer[i].localPosition = new Vector3(Game.instance.GetScreenHelp().allPositionX[0] * (i == 0 ? -1 : 1), -1 * Game.instance.GetScreenHelp().height / 6);
        }

        AudioManager.PlayBgVoice("GamingBgMusic", 0f);
        // This resets isBgCanMove to false, so the coroutine started next waits for the start mask
        // click.
        Game.instance.GetGamingData().Init();
        StartCoroutine("IePlusScore");
        Game.instance.GetGamingData().bgMoveSpeed = 833;
        // The speed steps are one-shot actions rebuilt each round. IePlusScore fires each one and
        // nulls it at 30 and 70. After a revive, the speed returns to 833, and a restored score of
        // 30 or more fires the first step again at the next whole-point update.
        changeSpeed1 = () =>
        {
            Game.instance.GetGamingData().bgMoveSpeed = 889;
            Debug.Log("Game.instance.GetGamingData().bgMoveSpeed----111---->" + Game.instance.GetGamingData().bgMoveSpeed);
        };
        changeSpeed2 = () =>
        {
            Game.instance.GetGamingData().bgMoveSpeed = 952;
            Debug.Log("Game.instance.GetGamingData().bgMoveSpeed----222---->" + Game.instance.GetGamingData().bgMoveSpeed);
        };
    }
    private Action changeSpeed1;
    private Action changeSpeed2;
    private IEnumerator IePlusScore()
    {
        GamingDataHelp data = Game.instance.GetGamingData();
        NeedSaveData scoreData = Game.instance.GetData();
        float tempScore = 0;
        // Blocks until isBgCanMove becomes true.
        yield return new WaitUntil(() => data.isBgCanMove);
        gamingScoreText.text = scoreData.ThisLocalScore + "M";
        while (!data.isOver && data.isBgCanMove)
        {
            // Distance is frame time times speed times the screen height factor. For example, at
            // speed 833 with factor 1, a 0.02 s frame adds about 16.7.
            scoreData.thisLocalScore += Time.deltaTime * data.bgMoveSpeed * Game.instance.GetScreenHelp().heightTimesBestScreen;
            // The text and the speed steps update only when the integer score has risen by at
            // least 1 since the last update.
            if (scoreData.ThisLocalScore - tempScore >= 1)
            {
                tempScore = scoreData.ThisLocalScore;
                gamingScoreText.text = scoreData.ThisLocalScore + "M";
                if (tempScore >= 30 && changeSpeed1 != null)
                {
                    changeSpeed1();
                    changeSpeed1 = null;
                }
                if (tempScore >= 70 && changeSpeed2 != null)
                {
                    changeSpeed2();
                    changeSpeed2 = null;
                }
            }
            if (scoreData.thisHigestScore > 0)
            {
                // When the score comes within 1 of the best, the line is placed at the remaining
                // distance above the player.
                if (scoreData.ThisLocalScore + 1 >= scoreData.ThisHigestScore && !isCreatNewRecordLin)
                {
                    CreatNewRecordLine(scoreData.thisHigestScore - scoreData.thisLocalScore);
                }
                if (isCreatNewRecordLin && !isDoPlayNewRecord)
                {
                    // World positions are compared because the line and the player have different
                    // parents.
                    if (allPlayer[0].position.y >= newRecordLin.position.y)
                    {
                        DoPlayNewRecord();
                    }
                }
            }
            yield return null;
        }
        newRecordLin.GetComponent<Canvas>().sortingOrder = 0;
    }
    private void CreatNewRecordLine(float tempY)
    {
        if (isCreatNewRecordLin)
        {
            return;
        }
        isCreatNewRecordLin = true;
        // The local position is set while the line is still under allPlayerTrans. SetParent then
        // keeps that world position while moving the line onto the first tile with a positive
        // local height, so it scrolls with that tile.
        newRecordLin.localPosition = new Vector2(0, allPlayer[0].localPosition.y + tempY);
        newRecordLin.transform.SetParent(Array.Find(Game.instance.GetGamingData().allBg, o => o.transform.localPosition.y > 0));
        newRecordLin.gameObject.SetActive(true);
        isDoPlayNewRecord = false;
    }
    private void DoPlayNewRecord()
    {
        // Marks the record as passed so the coroutine stops checking. It then swaps the line for
        // the animation and returns the line under allPlayerTrans.
        isDoPlayNewRecord = true;
        newRecordLin.gameObject.SetActive(false);
        newRecordLin.transform.SetParent(allPlayerTrans);
        newRecordLin.transform.SetAsLastSibling();
        newRecordAni.gameObject.SetActive(true);
    }

    private void AdaptatioScreen(params Transform[] allTrans)
    {
        if (allTrans.Length <= 0)
        {
            return;
        }
        ScreenHelp sh = Game.instance.GetScreenHelp();
        // Sizes use the smaller of the two screen factors so they keep their aspect, while
        // positions scale per axis. For example, factors 1.2 and 0.9 give a size multiplier of 0.9
        // and move a point at (100, 100) to (120, 90).
        float scale = sh.widthTimesBestScreen > sh.heightTimesBestScreen ? sh.heightTimesBestScreen : sh.widthTimesBestScreen;
        for (int i = 0; i < allTrans.Length; i++)
        {
            Transform item = allTrans[i];
            item.localPosition = new Vector3(item.localPosition.x * sh.widthTimesBestScreen, item.localPosition.y * sh.heightTimesBestScreen);
            item.GetComponent<RectTransform>().sizeDelta *= scale;
        }
    }

    private bool isLogInAdsPanel;
    private void Init()
    {
        ScreenHelp sh = Game.instance.GetScreenHelp();
        // The lookups and scaling run only on the first entry, because thisTrans is set inside
        // this block. Later entries only reset the score and register the panel.
        if (thisTrans == null)
        {
            isLogInAdsPanel = false;
            dieTimes = 0;
            thisTrans = transform;
            allBgTrans = thisTrans.Find("AllBG");
            allControl = thisTrans.Find("AllControl");
            allPlayerTrans = thisTrans.Find("AllPlayer");
            allFingerTrans = thisTrans.Find("AllFinger");
            tipsImage = thisTrans.Find("TipsImage");
            resultObj = thisTrans.Find("Result").gameObject;
            thisScoreText = resultObj.transform.Find("ThisScore").GetComponent<Text>();
            bestScoreTrans = resultObj.transform.Find("BestScore");
            bestScoreText = resultObj.transform.Find("BestScore/Text").GetComponent<Text>();
            gamingScoreTrans = thisTrans.Find("Score");
            gamingScoreText = gamingScoreTrans.Find("Text").GetComponent<Text>();
            newRecordLin = thisTrans.Find("AllPlayer/NewRecordLin");
            newRecordAni = thisTrans.Find("NewRecordAni");

            fingerImage = allFingerTrans.GetChild(0).GetComponent<Image>().sprite;
            // The two touch areas are stretched by both screen factors and centred on the left and
            // right quarters of the width.
            for (int i = 0; i < 2; i++)
            {
                Transform item = allControl.GetChild(i);
                Vector2 tempSize = item.GetComponent<RectTransform>().sizeDelta;
                item.GetComponent<RectTransform>().sizeDelta = new Vector2(tempSize.x * sh.widthTimesBestScreen, tempSize.y * sh.heightTimesBestScreen);
                item.localPosition = new Vector3(sh.width / 4 * (i == 0 ? -1 : 1), 0, 0);

            }
            for (int i = 0; i < 3; i++)
            {
                // Tiles are found by the names BG0 to BG2, which GetPositionY and Dis rely on.
                Game.instance.GetGamingData().allBg[i] = allBgTrans.Find("BG" + i.ToString());
                Transform tempTrans = Game.instance.GetGamingData().allBg[i];
                Vector2 tempSize = tempTrans.GetComponent<RectTransform>().sizeDelta;
                tempTrans.GetComponent<RectTransform>().sizeDelta = new Vector2(tempSize.x * sh.widthTimesBestScreen, tempSize.y * sh.heightTimesBestScreen);
                tempTrans.localPosition = new Vector2(0, i * (sh.height - 4));
            }

            for (int i = 0; i < 2; i++)
            {
                allPlayer[i] = allPlayerTrans.GetChild(i);
                Transform tempTrans = allPlayer[i];
                // Because this block runs once, each player root gets a single PlayerHelp.
                tempTrans.gameObject.AddComponent<PlayerHelp>();
                Transform pl = allPlayer[i].Find("Player");
                AdaptatioScreen(pl);
                pl.localPosition = Vector3.zero;
                tempTrans.localPosition = new Vector3(sh.allPositionX[0] * (i == 0 ? -1 : 1), -1 * sh.height / 6);
            }

            for (int i = 0; i < 2; i++)
            {
                allFinger[i] = allFingerTrans.GetChild(i);
                Transform tempTrans = allFinger[i];
                // Registers the fingers by object name in the shared data.
                Game.instance.GetGamingData().allFinger[tempTrans.name] = tempTrans;
                AdaptatioScreen(tempTrans);
                tempTrans.localPosition = new Vector3((i == 0 ? -1 : 1) * sh.width / 4, (sh.height - tempTrans.GetComponent<RectTransform>().sizeDelta.y) / -2, 0);
            }

            tipsImage.GetComponent<RectTransform>().sizeDelta = tipsImage.GetComponent<RectTransform>().sizeDelta * (sh.widthTimesBestScreen > sh.heightTimesBestScreen ? sh.heightTimesBestScreen : sh.widthTimesBestScreen);
            tipsImage.localPosition = new Vector2(0, sh.height * 0.095f);

            gameStartMask = thisTrans.Find("GameStartMask");
            // The click hides the mask and the hint, calls GameStart and sets isBgCanMove, which
            // releases IePlusScore from its wait.
            gameStartMask.GetComponent<Button>().onClick.AddListener(() =>
            {
                tipsImage.gameObject.SetActive(false);
                gameStartMask.gameObject.SetActive(false);
                Game.instance.GameStart();
                Game.instance.GetGamingData().isBgCanMove = true;
            });
            backToStartPanelBtn = resultObj.transform.Find("BackToStartPanel").GetComponent<Button>();
            backToStartPanelBtn.onClick.RemoveAllListeners();
            backToStartPanelBtn.onClick.AddListener(() =>
            {
                Game.instance.GetUIManager().UIActive(this, false, UIName.StartPanel);
            });
            restartGameBtn = resultObj.transform.Find("RestartGame").GetComponent<Button>();
            restartGameBtn.onClick.RemoveAllListeners();
            restartGameBtn.onClick.AddListener(() =>
            {
                // Restart clears the board and resets the round, then clears the revive flag so
                // the new round can offer a revive again.
                Dis();
                SetInit();
                isResurgenceGame = false;
                Game.instance.AgainGame();
            });
            AdaptatioScreen(resultObj.transform.Find("BG"), thisScoreText.transform, bestScoreTrans, bestScoreText.transform, backToStartPanelBtn.transform, restartGameBtn.transform,
                gamingScoreTrans, gamingScoreText.transform, newRecordLin, newRecordAni, newRecordAni.Find("Ani"));
        }

        Game.instance.GetData().thisLocalScore = 0;
        // The panel is added on each entry and removed in OnPause, so it receives PlayerOver only
        // while active.
        Game.instance.allIPlayerOverList.Add(this);
    }
    private void Dis()
    {
        FingerAni("FingerInit");
        // GetComponentsInChildren includes allBgTrans itself, whose name AllBG contains BG, so it
        // is skipped like the tiles. Every other active object under the tiles is moved to
        // Recycle, pushed back to the pool and hidden.
        Transform[] allBgChild = allBgTrans.GetComponentsInChildren<Transform>();
        Transform recycleObjTrans = thisTrans.Find("Recycle");
        for (int i = 0; i < allBgChild.Length; i++)
        {
            if (!allBgChild[i].name.Contains("BG"))
            {
                GameObject obj = allBgChild[i].gameObject;
                obj.transform.SetParent(recycleObjTrans);
                StackManager.GameObjectPush(obj);
                obj.SetActive(false);
            }
        }
        allBgChild = null;
        for (int i = 0; i < allFinger.Length; i++)
        {
            // Restores the finger sprite saved in Init.
            allFinger[i].GetComponent<Image>().sprite = fingerImage;
        }
    }

    public void PlayerOver()
    {
        // SetInit does not reset dieTimes, so it counts across rounds and revives.
        dieTimes++;
        Transform[] allBgChild = allBgTrans.GetComponentsInChildren<Transform>();
        for (int i = 0; i < allBgChild.Length; i++)
        {
            if (!allBgChild[i].name.Contains("BG"))
            {
                Transform trans = allBgChild[i];
                trans.GetComponent<Canvas>().sortingOrder = 0;
            }
        }
        FingerAni("FingerRotate");
        AudioManager.StopVoice("GamingBgMusic");
        // The best score is raised to the current score when the current score is equal or higher.
        Game.instance.GetData().thisHigestScore = (Game.instance.GetData().thisLocalScore >= Game.instance.GetData().thisHigestScore) ? Game.instance.GetData().thisLocalScore : Game.instance.GetData().thisHigestScore;
        thisScoreText.text = Game.instance.GetData().ThisLocalScore + "M";
        bestScoreText.text = Game.instance.GetData().ThisHigestScore + "M";
        Debug.Log("广告逻辑----------------->");
        // On every third death, a roll of 1 to 10 prefers an interstitial 80% of the time if one
        // is ready. It then falls back to a short video, then to an interstitial, and shows the
        // result screen only when no ad is ready.
        if (dieTimes >= 3)
        {
            dieTimes = 0;
            bool isInterstitiwis = UnityEngine.Random.Range(1, 11) <= 8 ? true : false;
            Debug.Log("UnityRecive.Jo.Call<bool>(InterstitiwisHasReady)---------->");
            Debug.Log(UnityRecive.Jo.Call<bool>("InterstitiwisHasReady"));
            Debug.Log("UnityRecive.Jo.Call<bool>(ShortVideoHasReady)---------->");
            Debug.Log(UnityRecive.Jo.Call<bool>("ShortVideoHasReady"));
            bool isInterstitiwisReady = UnityRecive.Jo.Call<bool>("InterstitiwisHasReady");
            bool isShortVideoReady = UnityRecive.Jo.Call<bool>("ShortVideoHasReady");
            if (isInterstitiwis && isInterstitiwisReady == true)
            {
                Debug.Log("UnityRecive.Jo.Call(PlayInterstitiwis)------>");
                UnityRecive.Jo.Call("PlayInterstitiwis");
            }
            else if (isShortVideoReady)
            {
                Debug.Log("UnityRecive.Jo.Call(PlayShortVideo)---------------->");
                UnityRecive.Jo.Call("PlayShortVideo");
            }
            else if (isInterstitiwisReady)
            {
                UnityRecive.Jo.Call("PlayInterstitiwis");
            }
            else
            {
                resultObj.gameObject.SetActive(true);
            }
        }
        else if (isResurgenceGame)
        {
            resultObj.gameObject.SetActive(true);
        }
        else
        {
            // Marks that an ad watched now is meant to revive the player; AndroidReceve reads this
            // flag.
            isLogInAdsPanel = true;
            bool isLongVideoReady = UnityRecive.Jo.Call<bool>("LongVideoHasReady");
            bool isShortVideoReady = UnityRecive.Jo.Call<bool>("ShortVideoHasReady");
            bool isInterstitiwisReady = UnityRecive.Jo.Call<bool>("InterstitiwisHasReady");
            if ((isLongVideoReady || isShortVideoReady || isInterstitiwisReady) == true)
            {
                // The first callback revives the player and the second shows the result screen.
                Game.instance.GetUIManager().UIActive(UIName.AdsPanel, true, () =>
                {
                    ResurgenceGame();
                    Game.instance.ResurgenceGame();
                }, () =>
                {
                    resultObj.gameObject.SetActive(true);
                });
            }
            else
            {
                resultObj.gameObject.SetActive(true);
            }
        }
        for (int i = 0; i < allFinger.Length; i++)
        {
            allFinger[i].GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        // The shared data is saved as JSON in PlayerPrefs after each death.
        PlayerPrefs.SetString("needSaveData", JsonHelper.Serialize(Game.instance.GetData()));
        PlayerPrefs.Save();
    }
    private void AndroidReceve()
    {
        Debug.Log("-------->插屏或短视频播放完");
        // After an interstitial or short video, the player revives only if the ad came from the
        // revive offer. Ads from the third-death branch lead to the result screen, because SetInit
        // left the flag false.
        if (isLogInAdsPanel)
        {
            Debug.Log("-------->isLogInAdsPanel-->" + isLogInAdsPanel);
            isLogInAdsPanel = false;
            ResurgenceGame();
            Game.instance.ResurgenceGame();
        }
        else
        {
            resultObj.gameObject.SetActive(true);
        }
    }
    private void LongReceve()
    {
        Debug.Log("-------->长视频播放完");
        // Finishing a long video always revives, without checking the flag.
        isLogInAdsPanel = false;
        ResurgenceGame();
        Game.instance.ResurgenceGame();
    }

    private void FingerAni(string str)
    {
        for (int i = 0; i < allFinger.Length; i++)
        {
            Animator ani = allFinger[i].GetComponent<Animator>();
            ani.SetTrigger(str);
        }
    }
    public void ResurgenceGame()
    {
        // The score is kept across Dis and SetInit, which zero it, and written back so the revived
        // run continues from it. isResurgenceGame stays true because SetInit does not touch it.
        float thisLocalScore = Game.instance.GetData().thisLocalScore;
        isResurgenceGame = true;
        Dis();
        SetInit();
        Game.instance.GetData().thisLocalScore = thisLocalScore;
        gamingScoreText.text = Game.instance.GetData().ThisLocalScore + "M";
    }

    public override void ChangeLanguage()
    {
        // Images are swapped only when the panel's language is unset or differs from the saved
        // one.
        if (string.IsNullOrEmpty(thisPanelLanguage) || thisPanelLanguage != Game.instance.GetData().language)
        {
            LanguageHelper.ChangeLanguage(transform.Find("TipsImage").GetComponent<Image>(), transform.Find("Result/BackToStartPanel").GetComponent<Image>(), transform.Find("Result/RestartGame").GetComponent<Image>(), transform.Find("NewRecordAni").GetComponent<Image>());
            thisPanelLanguage = Game.instance.GetData().language;
        }
    }
}
