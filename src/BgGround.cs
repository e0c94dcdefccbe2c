/*
 * Scrolls one of three background tiles downward and refills it with enemies. A tile whose name
 * ends in 0, 1 or 2 takes that digit as its index. When it leaves the bottom of the screen it is
 * moved above the tile before it, its child enemies go back to the pool, and IeCreatEnemy fills it
 * again. Tiles coordinate through GamingDataHelp: filledBgCount orders the first fill and
 * isCanCreat ends each fill loop. Revival and restart rerun the fill through Game's listener
 * lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BgGround : MonoBehaviour, AllInterFace.IResurgenceGame, AllInterFace.IAgainGame
{
    private Transform thisTrans;
    private Vector3 dir = new Vector3(0, -14,0);
    private Vector3 sp = Vector3.zero;

    private int myCount;
    private bool isCanCreat;
    private bool isIeDo;
    private GamingDataHelp gamingDataHelp;
    private Transform recycle;
    private Transform[] allEnemy;
    int tempCount ;

    private void Awake()
    {
        Init();
    }

    private void OnEnable()
    {
        Game.instance.allIResurgenceGameList.Add(this);
        Game.instance.allIAgainGameList.Add(this);
        SetInit();
    }

    private void OnDisable()
    {
        Game.instance.allIResurgenceGameList.Remove(this);
        Game.instance.allIAgainGameList.Remove(this);
        // Resetting the count makes the next enable repeat the ordered startup fill.
        if (Game.instance.GetGamingData().filledBgCount != 0)
        {
            Game.instance.GetGamingData().filledBgCount = 0;
        }
    } 
    private void Update()
    {
        
        if (gamingDataHelp.isOver || !gamingDataHelp.isBgCanMove)
        {
            return;
        } 
        Vector3 temp = thisTrans.localPosition;
        if (temp.y < (Game.instance.GetScreenHelp().height * -1) + 4)
        {
            // The tile wraps above the previous tile (index 0 wraps to 2), one screen height
            // higher with 4 units of overlap; with height 1920 and tile 0 at y=100, tile 1 moves
            // to 2016.
            thisTrans.localPosition = new Vector2(0,((Game.instance.GetGamingData().allBg[(myCount - 1) < 0 ? 2 : (myCount - 1)]).localPosition.y + Game.instance.GetScreenHelp().height)- 4);
            EnemyPush();
            isCanCreat = true;
            Game.instance.GetGamingData().isCanCreat = true;
            StartCoroutine("IeCreatEnemy");
        }
        // Speed is scaled by the height ratio so the scroll covers the same share of the screen on
        // any height.
        thisTrans.Translate(Vector2.down * Time.deltaTime * gamingDataHelp.bgMoveSpeed * Game.instance.GetScreenHelp().heightTimesBestScreen);
    }


    private void Init()
    {
        if (thisTrans == null)
        {
            gamingDataHelp = Game.instance.GetGamingData();
            thisTrans = this.transform;
            // Only the final character is parsed, so a name must end with a single digit.
            myCount = int.Parse(thisTrans.name.Substring(thisTrans.name.Length - 1)); 
        }
    }

    private void SetInit()
    { 
        isCanCreat = true;
        StartCoroutine("IeCreatEnemy");
    }

    private IEnumerator IeCreatEnemy()
    {
        // During startup the tiles fill in order 0, 1, 2, each waiting for filledBgCount to equal
        // its own number.
        if (Game.instance.GetGamingData().filledBgCount < 3)
            {
            yield return new WaitUntil(() => { return Game.instance.GetGamingData().allBg[2] != null; });
            yield return new WaitUntil(() => { return Game.instance.GetGamingData().filledBgCount == myCount; });
        }

        // The local flag allows one fill per trigger; a start without a new trigger exits here.
        if (!isCanCreat)
        {
            yield break;
        }
        isCanCreat = false;
        gamingDataHelp.isCanCreat = true;
        // Creates enemies on this tile every frame until the shared flag is cleared elsewhere,
        // then sets it back to true for the next tile.
        while (gamingDataHelp.isCanCreat)
        {
            EnemyManager.CreatEnemy(myCount);
            yield return null;
        }
        gamingDataHelp.isCanCreat = true;
        Game.instance.GetGamingData().filledBgCount++;
        // The captured list includes the tile itself, which EnemyPush skips; EnemyPush works from
        // this list of the last completed fill.
        allEnemy = this.GetComponentsInChildren<Transform>();        
    }

    private void EnemyPush()
    {
        if (recycle == null)
        {
            // The Recycle holder is looked up two levels above the tile once and then cached.
            recycle = thisTrans.parent.parent.Find("Recycle");
        }
        for(int i = 0; i < allEnemy.Length; i++)
        {
            if (allEnemy[i] != thisTrans)
            {
                GameObject go = allEnemy[i].gameObject;
                go.transform.SetParent(recycle);
                StackManager.GameObjectPush(go);
                go.SetActive(false);
            }
        }
        allEnemy = null;
    }

    public void ResurgenceGame()
    {
        SetInit();
    }

    public void Again()
    {
        SetInit();
    }
}
