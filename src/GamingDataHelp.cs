/*
 * Holds the per-round state shared by the panel, the enemy spawner and the score coroutine, and
 * decides where the next enemy goes. Init resets it for a new round and is called by the
 * constructor, so GetScreenHelp must already work when this object is built. GetPositionY and
 * GetPositionX both read the last spawn and GetPositionX overwrites it, so they are called in
 * spawn order.
 */
using System.Collections.Generic;
using UnityEngine;
public class GamingDataHelp
{
    public bool isBgCanMove;
    public int bgMoveSpeed
    {
        get;
        set;
    }
    public bool isParentNext
    {
        get;
        set;
    }
    public bool isOver;
    public Dictionary<string, Transform> allPlayer = new Dictionary<string, Transform>();
    public Dictionary<string, Transform> allFinger = new Dictionary<string, Transform>();
    public int playerThisScore;
    public float enemyNextDistance;
    public Transform lastEnemyY;
    /// <summary>
    /// GetPositionY relies on each tile's name containing the index that is passed to it.
    /// </summary>
    public Transform[] allBg = new Transform[3];
    /// <summary>
    /// Holds the last lane, 0 or 1, chosen for each side.
    /// </summary>
    public int[] lastEnemyX = new int[2];
    public bool isCanCreat
    {
        get;
        set;
    }
    public int filledBgCount;
    public GamingDataHelp()
    {
        Init();
    }

    public void Init()
    {
        filledBgCount = 0;
        isOver = false;
        isBgCanMove = false;
        // The gap to the first enemy is 590, scaled by the screen height factor.
        enemyNextDistance = 590 * Game.instance.GetScreenHelp().heightTimesBestScreen;
        lastEnemyY = null;
        playerThisScore = 0;
        isParentNext = false;
        isCanCreat = true;
        gamingTime = 0;
    }

    public float gamingTime;
    public float GetPositionY(int count)
    {
        isParentNext = false;

        // Converts the last enemy's height into the coordinates of tile count. The height is kept
        // if the enemy sits on that tile, otherwise it is lowered by one tile step of height - 4.
        // With no previous enemy the base is 0.
        float positionY = lastEnemyY == null ? 0 : (lastEnemyY.parent.name.Contains(count.ToString()) ? lastEnemyY.localPosition.y : (lastEnemyY.localPosition.y - (Game.instance.GetScreenHelp().height - 4)));
        float thisY = 0;
        // Example with height 1924: the limit is 960. A base of 300 plus a gap of 550 returns 850,
        // while a base of 500 gives 1050, which sets both flags and returns 0.
        if (positionY + enemyNextDistance >= 0.5 * (Game.instance.GetScreenHelp().height - 4))
        {
            isParentNext = true;
            isCanCreat = false;
        }
        else
        {
            thisY = positionY + enemyNextDistance;
        }
        return thisY;
    }

    public int GetPositionX(int index)
    {
        int score = Game.instance.GetData().ThisLocalScore;
        int scoreLastNum = score % 10;
        // This is the lane opposite to the last one.
        int tempPositionX = lastEnemyX[index] != 0 ? 0 : 1;
        int thisPositionX = 0;
        if (lastEnemyY == null)
        {
            thisPositionX = 0;
        }
        else if (scoreLastNum == 8 || score == 9)
        {
            // Scores ending in 8, and a score of exactly 9, always switch lanes.
            thisPositionX = lastEnemyX[index] != 0 ? 0 : 1;
        }
        else
        {
            int temp = Random.Range(0, 101);
            // Otherwise a roll of 0 to 100 keeps the lane when it is at or under the band's
            // threshold. For example, at score 15 a roll of 30 is under 45 and keeps the lane.
            // Scores 31 to 33, 71 to 73 and 121 to 123 always keep it.
            thisPositionX = score <= 10 ? (temp <= 40 ? lastEnemyX[index] : tempPositionX) : (score <= 20 ? (temp <= 45 ? lastEnemyX[index] : tempPositionX) : (score <= 30 ? (temp <= 40 ? lastEnemyX[index] : tempPositionX) : (score <= 33 ? lastEnemyX[index] : (score <= 70 ? (temp <= 35 ? lastEnemyX[index] : tempPositionX) : (score <= 73 ? lastEnemyX[index] : (score <= 120 ? (temp <= 30 ? lastEnemyX[index] : tempPositionX) : (score <= 123 ? lastEnemyX[index] : (score <= 150 ? (temp <= 30 ? lastEnemyX[index] : tempPositionX) : (temp <= 25 ? lastEnemyX[index] : tempPositionX)))))))));
        }
        lastEnemyX[index] = thisPositionX;
        return thisPositionX;
    }
}
