/*
 * Pool entry pairing a name and prefab with a stack of reusable instances; the stack starts empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjProperty
{
    //命名
    public string name;
    //资源预制式
    public GameObject prefab;
    //对应的提前创好的栈用来存储对应资源的实例化出来的游戏物体
    public Stack<GameObject> ObjStack;

    public ObjProperty(string _name,GameObject _prefab)
    {
        this.name = _name;
        this.prefab = _prefab;
        this.ObjStack = new Stack<GameObject>();
    }
}
