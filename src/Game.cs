/*
 * Central singleton. AllInterFace declares the game-event callbacks; Game keeps a listener list
 * for each event, broadcasts to it, and owns the saved data, screen metrics, UI manager and
 * in-game state. Awake sets instance. Start loads NeedSaveData from PlayerPrefs, counts the
 * launch, saves it back, creates the helpers and opens StartPanel. Components add themselves to
 * the lists, BgGround for example in OnEnable.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllInterFace
{
    /// <summary>
    /// 游戏开始
    /// </summary>
    public interface IGameStart
    {
        void GameStart();
    }
    /// <summary>
    /// 游戏结束
    /// </summary>
    public interface IGameOver
    {
        void GameOver();
    }
    /// <summary>
    /// 玩家死亡
    /// </summary>
    public interface IPlayerOver
    {
        void PlayerOver();
    }
    public interface IResurgenceGame
    {
        void ResurgenceGame();
    }
    public interface IAgainGame
    {
        void Again();
    }
    public interface IPlusScore
    {
        void PlusScore();
    }
}

public class Game : MonoBehaviour, AllInterFace.IGameStart
{

    public static Game instance;
    /// <summary>
    /// Static pool registry keyed by name; AudioManager adds entries here before popping objects
    /// from StackManager under the same key.
    /// </summary>
    public static Dictionary<string, ObjProperty> allObjPropertyDic = new Dictionary<string, ObjProperty>();
    private NeedSaveData needSaveData;
    private ScreenHelp screenHelp;
    private UIManager uiManager;
    private GamingDataHelp gamingDataHelp;

    public bool isBannerAlready;//一些广告是否启动过的判断


    #region 游戏中的其他接口
    public List<AllInterFace.IGameStart> allIGameStartList = new List<AllInterFace.IGameStart>();
    public List<AllInterFace.IGameOver> allIGameOverList = new List<AllInterFace.IGameOver>();
    public List<AllInterFace.IPlayerOver> allIPlayerOverList = new List<AllInterFace.IPlayerOver>();
    public List<AllInterFace.IResurgenceGame> allIResurgenceGameList = new List<AllInterFace.IResurgenceGame>();
    public List<AllInterFace.IAgainGame> allIAgainGameList = new List<AllInterFace.IAgainGame>();
    #endregion

    private void Awake()
    {
        instance = this;
        Application.targetFrameRate = 60;//设置帧数
        GameAgent.Init(true);
    }

    private void Start()
    {
        DataInit();
    }

    private void DataInit()
    {
        if (PlayerPrefs.HasKey("needSaveData"))
        {
            needSaveData = IxvaTra.JsonHelper.Deserialize<NeedSaveData>(PlayerPrefs.GetString("needSaveData"));
        }
        
        // Covers both a missing key and JSON that deserializes to null.
        if (needSaveData == null)
        {
            needSaveData = new NeedSaveData();
        }
        needSaveData.onEnterTimes++;

        screenHelp = new ScreenHelp();

        // Written and saved at once, so the incremented launch count is stored at startup.
        PlayerPrefs.SetString("needSaveData", IxvaTra.JsonHelper.Serialize(needSaveData));
        PlayerPrefs.Save();

        // The helpers exist before LoadPanel because panels read them through Game.instance;
        // UIManager's constructor also empties the Canvas.
        uiManager = new UIManager();
        gamingDataHelp = new GamingDataHelp();

        isBannerAlready = false;

        LoadPanel();
    }

    private void LoadPanel()
    {

        Debug.Log("-->>>>>LoadPanel--");

        uiManager.UIActive(UIName.StartPanel,true);
    }

    #region 游戏中接口的调用
    /// <summary>
    /// 游戏开始
    /// </summary>
    public void GameStart()
    {
        // Counted in memory; it reaches PlayerPrefs through OnApplicationQuit.
        needSaveData.gameStartTimes++;
        // Iterating a ToArray snapshot lets listeners add or remove themselves during the callback
        // without breaking the loop.
        foreach (AllInterFace.IGameStart temp in allIGameStartList.ToArray())
        {
            temp.GameStart();
        }
    }
    /// <summary>
    /// 玩家死亡
    /// </summary>
    public void PlayerOver()
    {
        foreach (AllInterFace.IPlayerOver temp in allIPlayerOverList.ToArray())
        {
            temp.PlayerOver();
        }
    }
    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameOver()
    {
        foreach (AllInterFace.IGameOver temp in allIGameOverList.ToArray())
        {
            temp.GameOver();
        }
    }
    /// <summary>
    /// 复活
    /// </summary>
    public void ResurgenceGame()
    {
        foreach (AllInterFace.IResurgenceGame temp in allIResurgenceGameList.ToArray())
        {
            temp.ResurgenceGame();
        }
    }
    /// <summary>
    /// 再来一局
    /// </summary>
    public void AgainGame()
    {
        foreach (AllInterFace.IAgainGame temp in allIAgainGameList.ToArray())
        {
            temp.Again();
        }
    }
    #endregion
    
    public NeedSaveData GetData()
    {
        return needSaveData;
    }

    public UIManager GetUIManager()
    {
        return uiManager;
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    private void OnApplicationQuit()
    {
        Debug.Log("-->>OnApplicationQuit<<--");

        // Stores the in-memory counters and settings changed since launch, such as gameStartTimes.
        PlayerPrefs.SetString("needSaveData", IxvaTra.JsonHelper.Serialize(needSaveData));
    }

    public ScreenHelp GetScreenHelp()
    {
        return screenHelp; 
    }

    public GamingDataHelp GetGamingData()
    {
        return gamingDataHelp;
    }
}
