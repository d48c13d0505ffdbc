/*
 * Keeps a name-keyed registry of UI screens under one manager object. OpenUI shows a registered
 * screen, or else loads its prefab from Resources, parents it under the manager and registers it.
 * AddUI registers screens that already exist in the scene. CloseUI hides a screen, DestroyUI
 * destroys and unregisters it, and RemoveUI only unregisters it. Instance creates a bare manager
 * on first use if none has woken yet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public int TopSortOrder;
    private static UIManager uiManager;

    public static UIManager Instance
    {
        get
        {
            if (uiManager == null)
            {
                uiManager = new GameObject("UIManager").AddComponent<UIManager>();
            }
            return uiManager;
        }
    }

    /// <summary>
    /// The most recently woken instance becomes the singleton. A scene load destroys it with the
    /// screens it holds, so the next scene starts with none open.
    /// </summary>
    private void Awake()
    {
        uiManager = this;
    }

    public void OpenUI(string _uiName, UIShowAnimation _animation = UIShowAnimation.None)
    {
        if (ui_dic.ContainsKey(_uiName))
        {
            ui_dic[_uiName].Show(_animation);
            return;
        }
        BaseUI baseUI;
        try
        {
            // A missing prefab makes this line throw; the screen name is logged and the exception
            // rethrown.
            baseUI = Instantiate(Resources.Load<GameObject>(PathConfig.UIPrefabPath + _uiName), transform).GetComponent<BaseUI>();
        }
        catch (Exception)
        {
            Debug.LogError("找不到UI路径-->" + _uiName);
            throw;
        }
        baseUI.gameObject.name = baseUI.gameObject.name.Replace("(Clone)", string.Empty);
        ui_dic.Add(_uiName, baseUI);
        baseUI.Show(_animation);
    }

    public T OpenUI<T>(string _uiName, UIShowAnimation _animation = UIShowAnimation.None)
    {
        OpenUI(_uiName, _animation);
        return GetUI<T>(_uiName);
    }

    public void CloseUI(string _uiName, UIHideAnimation _animation = UIHideAnimation.None, bool _destroy = false)
    {
        if (ui_dic.ContainsKey(_uiName))
        {
            ui_dic[_uiName].Hide(_animation, _destroy);
        }
    }

    public BaseUI GetUI(string _uiName)
    {
        if (ui_dic.ContainsKey(_uiName))
        {
            return ui_dic[_uiName];
        }
        return null;
    }

    public T GetUI<T>(string _uiName)
    {
        // Returns default(T), which is null for reference types, when the screen is not registered
        // or lacks a T component. OpenUI<T> relies on this after opening.
        if (GetUI(_uiName) != null && GetUI(_uiName).GetComponent<T>() != null)
        {
            return GetUI(_uiName).GetComponent<T>();
        }
        return default(T);
    }

    public void AddUI(string _uiName, BaseUI _baseUI)
    {
        _baseUI.GetComponent<Canvas>().worldCamera = Camera.main;
        // TopSortOrder grows on every call, even for a name already registered, and the first
        // screen registered under a name stays in the registry.
        TopSortOrder++;
        if (!ui_dic.ContainsKey(_uiName))
        {
            ui_dic.Add(_uiName, _baseUI);
        }
        _baseUI.transform.SetParent(transform);
    }

    public void RemoveUI(BaseUI _baseUI)
    {
        foreach (KeyValuePair<string, BaseUI> pair in ui_dic)
        {
            if (pair.Value == _baseUI)
            {
                // Returning right after Remove is needed, because continuing a foreach over a
                // dictionary that has just changed would throw.
                ui_dic.Remove(pair.Key);
                return;
            }
        }
    }

    public void DestroyUI(string _uiName)
    {
        if (ui_dic.ContainsKey(_uiName))
        {
            Destroy(ui_dic[_uiName].gameObject);
            ui_dic.Remove(_uiName);
        }
    }

    public Dictionary<string, BaseUI> ui_dic = new Dictionary<string, BaseUI>();
}
