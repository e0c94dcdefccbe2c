/*
 * Drives the start screen. On each entry it refreshes language sprites, builds its UI references
 * and button handlers once, syncs toggles and best score from saved data, and polls for a banner
 * until the game records one as shown. The settings buttons write sound, vibration and language
 * choices straight into the saved-data object, and the start button moves on to the gaming panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/**
 * 开始界面
 * */
public class StartPanel : BaseView {
    /// <summary>
    /// The null check on this field in Init makes every lookup and listener setup run once per
    /// panel instance.
    /// </summary>
    private Transform thisTrans;
    private Transform best;
    private Transform bestText;
    //设置按钮相关
    private Transform allSetPanel;
    private Button soundBtn;
    private Button shakeBtn;
    private Button startGameBtn;
    private Button allSetBtn;
    private Button maskBtn;

    private Button chineseBtn;
    private Button englishBtn;
    private GameObject soundOn;
    private GameObject soundOff;
    private GameObject shakeOn;
    private GameObject shakeOff;

    public override void OnEnter() {
        base.OnEnter();
        ChangeLanguage();
        // Init must run before SetInit, which uses the fields it fills; ChangeLanguage can run
        // earlier because it finds its Image directly.
        Init();
        SetInit();
        // isBannerAlready lives on Game, so once one entry has shown the banner, later entries
        // skip polling.
        if (!Game.instance.isBannerAlready) {
            // The coroutine is started by name so OnPause can stop it with the same string.
            StartCoroutine("IPlayBanner");
        }
    }

    private IEnumerator IPlayBanner() {
        // Asks the Android side every 5 seconds until it reports a banner ready, then asks it to
        // show one.
        while (!UnityRecive.Jo.Call<bool>("BannerHasReady")) {                
            yield return new WaitForSeconds(5);
        }
        UnityRecive.Jo.Call<bool>("BannerHasReady");
            UnityRecive.Jo.Call("PlayBanner");
        Game.instance.isBannerAlready = true;
    }

    public override void OnPause() {
        base.OnPause();
        thisTrans.gameObject.SetActive(false);
        // This stops polling while the panel is hidden; isBannerAlready stays false, so the next
        // OnEnter starts polling again.
        StopCoroutine("IPlayBanner");
    }

    /// <summary>
    /// Positions scale per axis, but sizes scale by the smaller ratio to keep aspect: with width
    /// 1.2 and height 0.9, (100,50) moves to (120,45) and a 200x80 box becomes 180x72.
    /// </summary>
    private void AdaptatioScreen(params Transform[] allTrans) {
        if (allTrans.Length <= 0) {
            return;
        }
        ScreenHelp _sh = Game.instance.GetScreenHelp();
        float scale = Mathf.Min(_sh.widthTimesBestScreen, _sh.heightTimesBestScreen);
        for (int i = 0; i < allTrans.Length; i++) {
            Transform trans = allTrans[i];
            trans.localPosition = new Vector3(trans.localPosition.x * _sh.widthTimesBestScreen, trans.localPosition.y * _sh.heightTimesBestScreen);
            trans.GetComponent<RectTransform>().sizeDelta *= scale;
        }
    }

    
    private void Init()
    {
        if (thisTrans == null)
        {
            ScreenHelp _sh = Game.instance.GetScreenHelp();
            thisTrans = transform;
            allSetPanel = thisTrans.Find("AllSetPanel");
            // The background and the mask are stretched to the full screen size taken from
            // ScreenHelp.
            thisTrans.Find("BG").GetComponent<RectTransform>().sizeDelta = new Vector2(_sh.width, _sh.height);

            best = thisTrans.Find("Best");
            bestText = best.Find("Text");
            bestText.GetComponent<Text>().text = Game.instance.GetData().ThisHigestScore.ToString();
            allSetBtn = thisTrans.Find("AllSetBtn").GetComponent<Button>();
            // Clearing runtime listeners first keeps a button from holding two copies of these
            // handlers.
            allSetBtn.onClick.RemoveAllListeners();
            allSetBtn.onClick.AddListener(delegate () {
                allSetPanel.gameObject.SetActive(true);
            });
            maskBtn = thisTrans.Find("AllSetPanel/MaskBtn").GetComponent<Button>();
            maskBtn.onClick.RemoveAllListeners();
            maskBtn.onClick.AddListener(delegate () {
                allSetPanel.gameObject.SetActive(false);
            });
            maskBtn.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(Game.instance.GetScreenHelp().width, Game.instance.GetScreenHelp().height);
            soundOn = thisTrans.Find("AllSetPanel/SoundOn").gameObject;
            soundOff = thisTrans.Find("AllSetPanel/SoundOff").gameObject;
            shakeOn = thisTrans.Find("AllSetPanel/ShakeOn").gameObject;
            shakeOff = thisTrans.Find("AllSetPanel/ShakeOff").gameObject;
            soundBtn = thisTrans.Find("AllSetPanel/SoundBtn").GetComponent<Button>();
            shakeBtn = thisTrans.Find("AllSetPanel/ShakeBtn").GetComponent<Button>();
            soundBtn.onClick.RemoveAllListeners();
            soundBtn.onClick.AddListener(delegate () {
                // Each toggle flips the saved flag and shows the on or off icon to match.
                Game.instance.GetData().isCanPlaySound = !Game.instance.GetData().isCanPlaySound;
                soundOn.SetActive(Game.instance.GetData().isCanPlaySound);
                soundOff.SetActive(!Game.instance.GetData().isCanPlaySound);
            });
            shakeBtn.onClick.RemoveAllListeners();
            shakeBtn.onClick.AddListener(delegate () {
                Game.instance.GetData().isCanShake = !Game.instance.GetData().isCanShake;
                shakeOn.SetActive(Game.instance.GetData().isCanShake);
                shakeOff.SetActive(!Game.instance.GetData().isCanShake);
            });
            chineseBtn = thisTrans.Find("AllSetPanel/ChineseBtn").GetComponent<Button>();
            englishBtn = thisTrans.Find("AllSetPanel/EnglishBtn").GetComponent<Button>();
            chineseBtn.onClick.RemoveAllListeners();
            chineseBtn.onClick.AddListener(delegate () {
                // Re-selecting the current language returns early and skips the sprite swap.
                if (Game.instance.GetData().language == "Chinese") {
                    return;
                }
                Game.instance.GetData().language = "Chinese";
                chineseBtn.transform.Find("IsOn").gameObject.SetActive(true);
                englishBtn.transform.Find("IsOn").gameObject.SetActive(false);
                ChangeLanguage();
            });
            englishBtn.onClick.RemoveAllListeners();
            englishBtn.onClick.AddListener(delegate () {
                if (Game.instance.GetData().language == "English") {
                    return;
                }
                Game.instance.GetData().language = "English";
                englishBtn.transform.Find("IsOn").gameObject.SetActive(true);
                chineseBtn.transform.Find("IsOn").gameObject.SetActive(false);
                ChangeLanguage();
            });
            startGameBtn = thisTrans.Find("StartGameButton").GetComponent<Button>();
            startGameBtn.onClick.RemoveAllListeners();
            startGameBtn.onClick.AddListener(delegate () {
                Game.instance.GetUIManager().UIActive(this, false, UIName.GamingPanel);
            });
            // This runs only in the one-time setup, since a second pass would scale positions and
            // sizes again.
            AdaptatioScreen(soundOn.transform, soundOff.transform, soundBtn.transform, shakeOn.transform, shakeOff.transform, shakeBtn.transform, allSetBtn.transform, englishBtn.transform, chineseBtn.transform, englishBtn.transform.Find("IsOn"), chineseBtn.transform.Find("IsOn"), allSetPanel.Find("Bg"), startGameBtn.transform, thisTrans.Find("BG/Image"), best, bestText);
        }
    }

    private void SetInit() {
        NeedSaveData _nsd = Game.instance.GetData();
        // thisPanelLanguage lets SetInit skip the sprite swap when the language hasn't changed
        // since the last refresh.
        if (string.IsNullOrEmpty(thisPanelLanguage) || thisPanelLanguage != _nsd.language) {
            ChangeLanguage();
        }
        soundOn.SetActive(_nsd.isCanPlaySound);
        soundOff.SetActive(!_nsd.isCanPlaySound);
        shakeOn.SetActive(_nsd.isCanShake);
        shakeOff.SetActive(!_nsd.isCanShake);
        // The Chinese marker is on for any language other than English, matching LanguageHelper's
        // CN fallback.
        chineseBtn.transform.Find("IsOn").gameObject.SetActive(Game.instance.GetData().language != "English");
        englishBtn.transform.Find("IsOn").gameObject.SetActive(Game.instance.GetData().language == "English");
        // Refreshed on every entry, since Init sets the best score only the first time.
        bestText.GetComponent<Text>().text = Game.instance.GetData().ThisHigestScore.ToString();
    }

    public override void ChangeLanguage() {
        LanguageHelper.ChangeLanguage(transform.Find("BG/Image").GetComponent<Image>());
        // Recorded so SetInit can tell whether the sprites already match the saved language.
        thisPanelLanguage = Game.instance.GetData().language;
    }
}
