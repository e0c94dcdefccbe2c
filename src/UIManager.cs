/*
 * Opens and closes the three UI panels. The constructor empties the Canvas and loads each panel
 * prefab from Resources/AllUI. UIActive creates a panel under the Canvas on first use, optionally
 * stores actions on it, and calls ChoiceTactics, which routes to the panel's OnEnter or OnPause.
 * Overloads take a panel name or a live BaseView, and can close one panel while opening another.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UIName
{
    StartPanel ,
    GamingPanel ,
    AdsPanel ,
}

public class UIManager 
{
    private Transform canvas;
    Dictionary<UIName, GameObject> allUIDic = new Dictionary<UIName, GameObject>(); 
    Dictionary<UIName, BaseView> allUIInSceneDic = new Dictionary<UIName, BaseView>(); 

	public UIManager()
    {
        canvas = GameObject.Find("Canvas").transform;
        // Removes every object already under the Canvas so only panels created here remain.
        for (int i = canvas.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(canvas.GetChild(i).gameObject);
        }
        allUIDic[UIName.StartPanel] = Resources.Load<GameObject>("AllUI/StartPanel");
        allUIDic[UIName.GamingPanel] = Resources.Load<GameObject>("AllUI/GamingPanel");
        allUIDic[UIName.AdsPanel] = Resources.Load<GameObject>("AllUI/AdsPanel");
    }

    public void UIActive(UIName uiname,bool active ,params Action[] _act)
    {
        // A panel is created again when its entry is missing or its object was destroyed, which
        // Unity's null check reports; it is renamed to the enum name and placed at unit scale on
        // the Canvas origin.
        if (!allUIInSceneDic.ContainsKey(uiname) || allUIInSceneDic[uiname] == null)
        { 
            GameObject go = GameObject.Instantiate(allUIDic[uiname]);
                go.transform.SetParent(canvas);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.name = uiname.ToString();
                allUIInSceneDic[uiname] = go.GetComponent<BaseView>();
        }
        // With no actions passed, the panel keeps those from its previous opening.
        if(_act.Length > 0)
        { 
          allUIInSceneDic[uiname].allAct = _act;
        }
        allUIInSceneDic[uiname].ChoiceTactics(active);
    }

    public void UIActive(BaseView thisView,bool active, params Action[] _act)
    {
       
        // Actions are replaced only when some are passed, as in the other overloads.
        if (_act.Length > 0)
        {
            thisView.allAct = _act;
        }
        thisView.ChoiceTactics(active);
    }

    /// <summary>
    /// 关闭本页面再开启下个页面
    /// </summary>
    /// <param name="uiname"></param>
    /// <param name="_uiname"></param>
    /// <param name="_act"></param>
    public void UIActive(UIName uiname,bool active, UIName _uiname, params Action[] _act)
    {
        //自己的开关
        if (allUIInSceneDic.ContainsKey(uiname) && allUIInSceneDic[uiname] != null)
        {
            allUIInSceneDic[uiname].ChoiceTactics(active);
        }
        else
        {
            // Without the first panel, the second one is not opened either.
            return;
        }
        if (!allUIInSceneDic.ContainsKey(_uiname) || allUIInSceneDic[_uiname] == null)
        {
            GameObject go = GameObject.Instantiate(allUIDic[_uiname]);
            go.transform.SetParent(canvas);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.name = _uiname.ToString();
            allUIInSceneDic[_uiname] = go.GetComponent<BaseView>();
        }
        
        if (_act.Length > 0)
        {
            allUIInSceneDic[_uiname].allAct = _act;
        }
        allUIInSceneDic[_uiname].ChoiceTactics(true);
    }

    /// <summary>
    /// Toggles the given panel, then always opens the target panel, creating it if needed.
    /// </summary>
    public void UIActive(BaseView thisView, bool active, UIName _uiname, params Action[] _act)
    {
       //自己的开关
            thisView.ChoiceTactics(active);
        //对方的开关
        if (!allUIInSceneDic.ContainsKey(_uiname) || allUIInSceneDic[_uiname] == null)
        {
            GameObject go = GameObject.Instantiate(allUIDic[_uiname]);
            go.transform.SetParent(canvas);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.name = _uiname.ToString();
            allUIInSceneDic[_uiname] = go.GetComponent<BaseView>();
        }

        if (_act.Length > 0)
        {
            allUIInSceneDic[_uiname].allAct = _act;
        }
        allUIInSceneDic[_uiname].ChoiceTactics(true);
    }
}

public class BaseView : MonoBehaviour
{
    /// <summary>
    /// Set by UIManager; each panel decides what an index means, e.g. AdsPanel runs index 1 on skip
    /// or expiry.
    /// </summary>
    public Action[] allAct;//可以存入想要操作的东西

    public BaseView() { }

    /// <summary>
    /// Starts empty so a panel's first ChangeLanguage always applies.
    /// </summary>
    protected string thisPanelLanguage = string.Empty;

    public void ChoiceTactics(bool b)
    {
        if (b)
        {
            OnEnter();
        }
        else
        {
            OnPause();
        }
    }
    /// <summary>
    /// 进入
    /// </summary>
    public virtual void OnEnter()
    {
        // The base only activates the object; panels override it to add setup.
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// The base does nothing on close, so a panel that does not override this stays visible.
    /// </summary>
    public virtual void OnPause()
    {

    }

    public virtual void ChangeLanguage()
    {

    }
}
