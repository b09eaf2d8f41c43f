/*
 * Tutorial race start page: when shown it turns off UI input, opens fog in the map's sky colour
 * and, after one second, closes itself, shows the progress and fight pages, sets IsPlay and starts
 * the cars.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 新手引导比赛的开始页：稍候后像倒计时结束一样开跑，之后由 UIFight 接收触摸
/// </summary>
public class UIGuideFight : UIPage
{
    private const float StartDelay = 1;

    public UIGuideFight() : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIGuideFight";
    }

    public override void Active()
    {
        base.Active();
        UIRoot.Instance.EnableEventSystem(false);
        FogMgr.GetInstance().OpenFog(NewMapRoad.Inst().skyColor());
        // The coroutine runs on LoadingMgr.Inst, so it keeps going after this page closes itself
        // partway through.
        LoadingMgr.Inst.StartCoroutine(StartRace());
    }

    private IEnumerator StartRace()
    {
        yield return new WaitForSeconds(StartDelay);
        PageMgr.ClosePage<UIGuideFight>();
        PageMgr.ShowPage<UIProgress>();
        PageMgr.ShowPage<UIFight>();
        GameInit.g_Init.IsPlay = true;

        CarMgr.GetInstance().StartPlay();
    }
}
