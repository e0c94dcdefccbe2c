/*
 * Spawns a pair of enemies on a background tile, one in each half of the screen, then picks the
 * gap to the next spawn. CreatEnemy asks GamingDataHelp for a height and for one lane per side,
 * and takes instances from StackManager's name-keyed pool. It parents the instances to the tile
 * and records the left enemy as the reference for the next height. The static fields read
 * Game.instance when the class is first used, so that object must exist before then.
 */
using UnityEngine;

public class EnemyManager
{
    private static NeedSaveData needSaveData = Game.instance.GetData();
    private static GamingDataHelp tempGamingData = Game.instance.GetGamingData();
    private static ScreenHelp screenHelp = Game.instance.GetScreenHelp();
    public static GameObject[] allEnemy;

    public static void CreatEnemy(int bgCount)
    {
        // The Enemy1 key is taken to mean the AllEnemy folder is already registered. Loading every
        // prefab there and keying it by its name is what lets GameObjectPop find it.
        if (Game.allObjPropertyDic.ContainsKey("Enemy1") == false)
        {
            allEnemy = Resources.LoadAll<GameObject>("AllEnemy");
            for (int i = 0; i < allEnemy.Length; i++)
            {
                GameObject obj = allEnemy[i];
                Game.allObjPropertyDic[obj.name] = new ObjProperty(obj.name, obj);
            }
        }
        float positionY = Game.instance.GetGamingData().GetPositionY(bgCount);
        // GetPositionY sets this flag when the new height would reach the middle of the tile or
        // beyond, and in that case nothing is spawned on this call.
        if (Game.instance.GetGamingData().isParentNext)
        {
            return;
        }
        // The int overload of Random.Range excludes its upper bound, so any loaded prefab index
        // can be picked.
        GameObject enemy1 = StackManager.GameObjectPop(allEnemy[Random.Range(0, allEnemy.Length)].name);
        enemy1.transform.SetParent(Game.instance.GetGamingData().allBg[Game.instance.GetGamingData().isParentNext ? (bgCount + 1 <= 2 ? bgCount + 1 : 0) : bgCount]);
        int x1 = Game.instance.GetGamingData().GetPositionX(0);
        // The lane index, 0 or 1, picks a distance from allPositionX. Negating it puts the first
        // enemy left of centre, while the second enemy below uses the positive value.
        float xValue1 = Game.instance.GetScreenHelp().allPositionX[x1] * -1f;
        enemy1.transform.localPosition = new Vector2(xValue1, positionY);


        if (Game.allObjPropertyDic.ContainsKey("Enemy1") == false)
        {
            allEnemy = Resources.LoadAll<GameObject>("AllEnemy");
            for (int i = 0; i < allEnemy.Length; i++)
            {
                GameObject obj = allEnemy[i];
                Game.allObjPropertyDic[obj.name] = new ObjProperty(obj.name, obj);
            }
        }
        GameObject enemy2 = StackManager.GameObjectPop(allEnemy[Random.Range(0, allEnemy.Length)].name);
        enemy2.transform.SetParent(Game.instance.GetGamingData().allBg[Game.instance.GetGamingData().isParentNext ? (bgCount + 1 <= 2 ? bgCount + 1 : 0) : bgCount]);
        int x2 = Game.instance.GetGamingData().GetPositionX(1);
        float xValue2 = Game.instance.GetScreenHelp().allPositionX[x2];
        enemy2.transform.localPosition = new Vector2(xValue2, positionY);

        // The left enemy becomes the reference that GetPositionY measures the next gap from.
        Game.instance.GetGamingData().lastEnemyY = enemy1.transform;
        enemy1.SetActive(true);
        enemy2.SetActive(true);
        enemy1.GetComponent<Canvas>().sortingOrder = 2;
        enemy2.GetComponent<Canvas>().sortingOrder = 2;

        ChangeNestDistance();
    }

    public static void ChangeNestDistance()
    {
        int i = Random.Range(1, 101);
        // Score bands choose between a long gap and a short gap. For example, at score 45 a roll
        // of 1 to 60 gives 500 and a roll of 61 to 100 gives 334, and the result is then scaled by
        // the screen height factor.
        tempGamingData.enemyNextDistance = needSaveData.ThisLocalScore <= 33 ? (i <= 80 ? 550 : 334) : (needSaveData.ThisLocalScore <= 40 ? (i <= 60 ? 550 : 334) : (needSaveData.ThisLocalScore <= 50 ? (i <= 60 ? 500 : 334) : (needSaveData.ThisLocalScore <= 63 ? (i <= 40 ? 500 : 310) : (i <= 30 ? 480 : 310))));
        tempGamingData.enemyNextDistance *= screenHelp.heightTimesBestScreen;
    }
}
