/*
 * A name-keyed object pool built over Game.allObjPropertyDic. GameObjectPush stores an object on
 * the stack for its registered name. GameObjectPop reuses the most recently pushed instance, or
 * instantiates the prefab when the stack is empty. Only names already in the dictionary are
 * pooled, and pushing an unregistered name does nothing.
 */
using UnityEngine;


//插入式对象池
public class StackManager
{
    //对象变为非激活状态后将对象压入栈里
    public static void GameObjectPush(GameObject obj)
    {
        string str = obj.name;
        if (Game.allObjPropertyDic.ContainsKey(str))
        {
            Game.allObjPropertyDic[str].ObjStack.Push(obj);
        }
    }
    /// <summary>
    /// 对象池在开始时是空的，需要取出对象时，首先去判断栈里有没有可用的对象，如果没有则去创建对象，使用完毕后将对象添加到栈里
    /// 当需要对象时，首先去看栈里有没有可用的对象，没有再去实例化
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static GameObject GameObjectPop(string str)
    {
        GameObject obj = null;
        if (Game.allObjPropertyDic.ContainsKey(str) && Game.allObjPropertyDic[str] != null)
        {
            if (Game.allObjPropertyDic[str].ObjStack.Count > 0)
            {
                // Peek followed by Pop takes the most recently pushed object.
                obj = Game.allObjPropertyDic[str].ObjStack.Peek();
                Game.allObjPropertyDic[str].ObjStack.Pop();
            }
            else
            {
                obj = GameObject.Instantiate(Game.allObjPropertyDic[str].prefab);
                if (Game.allObjPropertyDic[str].name.Contains("Enemy"))
                {
                    ScreenHelp sh = Game.instance.GetScreenHelp();
                    float scale = sh.widthTimesBestScreen > sh.heightTimesBestScreen ? sh.heightTimesBestScreen : sh.widthTimesBestScreen;
                    // New enemies are scaled once, when created, by the smaller screen factor;
                    // reused ones already carry that size.
                    obj.GetComponent<RectTransform>().sizeDelta *= scale;
                }
            }
            // Instantiate adds a (Clone) suffix to the name, so the name is reset to the key for
            // GameObjectPush to find it later.
            obj.name = Game.allObjPropertyDic[str].name;
        }
        else
        {
            // An unregistered name logs an error and returns null.
            Debug.LogError("StackManager-->GameObjectPop-->" + str + "-->Not added to the dictionary");
        }
        return obj;
    }
}
