/*
 * Keeps one page per page type. The first ShowPage of a type instantiates its prefab under the UI
 * root and caches it by type. Later shows reuse that page: they bring it to the front, store the
 * data, refresh it and activate it. Closing only hides an active page, and the page stays cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理：每种界面一个实例，首次显示时通过 delegateSyncLoadUI 加载预制体
/// </summary>
public static class PageMgr
{
    public static Func<string, UnityEngine.Object> delegateSyncLoadUI;

    static Dictionary<Type, UIPage> m_Pages = new Dictionary<Type, UIPage>();

    public static void ShowPage<T>() where T : UIPage, new()
    {
        ShowPage<T>(null);
    }

    public static void ShowPage<T>(object data) where T : UIPage, new()
    {
        UIPage page;
        if (!m_Pages.TryGetValue(typeof(T), out page))
        {
            UIBind.Bind();
            page = new T();
            // delegateSyncLoadUI must be set before the first show of any page.
            GameObject go = UnityEngine.Object.Instantiate(delegateSyncLoadUI(page.uiPath) as GameObject, UIRoot.Instance.transform);
            go.name = typeof(T).Name;
            m_Pages[typeof(T)] = page;
            page.Awake(go);
        }

        // 最后打开的界面在最上层
        page.transform.SetAsLastSibling();
        // Data is stored before Refresh so the refresh sees it; ShowPage<T>() passes null and
        // clears the previous data.
        page.m_data = data;
        page.Refresh();
        page.Active();
    }

    public static void ClosePage<T>() where T : UIPage
    {
        UIPage page;
        if (m_Pages.TryGetValue(typeof(T), out page))
        {
            ClosePage(page);
        }
    }

    public static void ClosePage(UIPage page)
    {
        if (page.isActive)
        {
            page.Hide();
        }
    }
}
