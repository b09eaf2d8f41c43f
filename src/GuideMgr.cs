/*
 * Runs the tutorial as a chain of static delegates that other code invokes when a step's trigger
 * happens. InitGuide binds the delegates from the given step onward, so starting at a later step
 * leaves the earlier delegates unset; Guide03 and Guide04 bind the same set. From Guide02 on, each
 * handler nulls the delegates of earlier steps, records the step in both the shared GuideData and
 * Global.gPlayerData.iGuideId, and opens or refreshes UIGuide with that same GuideData object.
 * EndThirdGuide closes the page, clears the last delegates and marks the guide Complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuideMgr : MonoBehaviour
{
    public static Action<GameObject> First;
    public static Action<bool> Second;
    public static Action<GameObject> Thrid;
    public static Action<List<GameObject>> Fourth;
    public static Action EndThridGuide;

    private static GuideMgr _inst;

    private GuideData _curData;

    public static GuideMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                // Created lazily on the loading root; AddComponent runs Awake, which also stores
                // the new instance.
                _inst = LoadingMgr.Inst.RootObject.AddComponent<GuideMgr>();
            }
            return _inst;
        }
    }

    void Awake()
    {
        // Keeps the first instance, so a later GuideMgr does not replace it.
        if (_inst == null)
        {
            _inst = this;
        }

        // Each instance owns one GuideData, which is reused and passed to UIGuide at every step.
        _curData = new GuideData();
    }

    public void InitGuide(GuideEnum GuideId)
    {
        switch (GuideId)
        {
            case GuideEnum.Guide01:

                First = Guide01;
                Second = Guide02;
                Thrid = Guide03;
                Fourth = Guide04;
                EndThridGuide = EndThirdGuide;

                break;

            case GuideEnum.Guide02:

                Second = Guide02;
                Thrid = Guide03;
                Fourth = Guide04;
                EndThridGuide = EndThirdGuide;
                break;

            case GuideEnum.Guide03:

                Thrid = Guide03;
                Fourth = Guide04;
                EndThridGuide = EndThirdGuide;
                break;

            case GuideEnum.Guide04:

                Thrid = Guide03;
                Fourth = Guide04;
                EndThridGuide = EndThirdGuide;

                break;


        }
    }

    #region 第一步特效引导

    void Guide01(GameObject btn)
    {
        _curData.guideId = GuideEnum.Guide01;
        _curData.otherUIMoveUp = new List<GameObject> { btn };
        PageMgr.ShowPage<UIGuide>(_curData);
    }

    #endregion

    #region Guide 2

    void Guide02(bool isDown)
    {
        First = null;

        _curData.guideId = GuideEnum.Guide02;
        Global.gPlayerData.iGuideId = GuideEnum.Guide02;
        // Cleared in place rather than replaced, so the list built in Guide01 is emptied for
        // anyone still holding it.
        _curData.otherUIMoveUp.Clear();
        _curData.isDown = isDown;

        // If UIGuide is still open from step one, it is updated in place and repositioned instead
        // of being reopened.
        if (UIGuide.instance != null)
        {
            UIGuide.instance.m_data = _curData;
            UIGuide.instance.Refresh();
            UIGuide.instance.SetPosition(true);
        }
        else
        {
            PageMgr.ShowPage<UIGuide>(_curData);
        }

    }
    #endregion

    #region Guide 3
    /// <param name="btn">引导的按钮</param>
    void Guide03(GameObject btn)
    {
        PageMgr.ClosePage<UIGuide>();

        Global.gPlayerData.iGuideId = GuideEnum.Guide03;
        Second = null;
        _curData.guideId = GuideEnum.Guide03;
        _curData.otherUIMoveUp = new List<GameObject> { btn };
        PageMgr.ShowPage<UIGuide>(_curData);
    }
    #endregion

    #region Guide 4
    void Guide04(List<GameObject> list)
    {
        PageMgr.ClosePage<UIGuide>();

        Second = null; Thrid = null;

        Global.gPlayerData.iGuideId = GuideEnum.Guide04;
        _curData.guideId = GuideEnum.Guide04;
        // Appends to the caller's list and keeps it, so the caller's list itself gains the drag
        // items.
        list.AddRange(CarItemDrag.AllListGame);
        _curData.otherUIMoveUp = list;
        PageMgr.ShowPage<UIGuide>(_curData);
    }

    void EndThirdGuide()
    {
        PageMgr.ClosePage<UIGuide>();
        Fourth = null;
        EndThridGuide = null;
        Global.gPlayerData.iGuideId = GuideEnum.Complete;
    }
    #endregion
}
