/*
 * Revive popup that turns UI input back on when shown. Revive requests a rewarded video whose
 * callback closes the page, rebuilds the map from the death index in m_data and restarts with a
 * countdown; give up closes the page and lets the player's car finish dying.
 */
using UnityEngine;

/// <summary>
/// 复活页（m_data 为死亡格序号）：看视频从该格所在组重建地图并重新倒计时，或放弃去结算
/// </summary>
public class UIResurgence : UIPage
{
    public UIResurgence() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIResurgence";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        RegistBtnAndClick("btnRevive", OnClickRevive);
        RegistBtnAndClick("btnGiveUp", OnClickGiveUp);
    }

    public override void Active()
    {
        base.Active();
        // 比赛中界面输入是关着的
        UIRoot.Instance.EnableEventSystem(true);
    }

    private void OnClickRevive(string str)
    {
        AdsMgr.ins.RequestRewardVideoAd(() =>
        {
            // The page is closed inside the callback, so it stays open until that callback runs.
            PageMgr.ClosePage(this);
            // m_data has to be a boxed int here, or the cast throws.
            NewMapRoad.Inst().CreateMap((int)m_data);
            // 新地图从起点重建，车回到新起点，再由倒计时开跑
            CarMgr.GetInstance().ResetPosCar();
            CameraMgr.g_Init.UpdatePos();
            FogMgr.GetInstance().OpenFog(NewMapRoad.Inst().skyColor());
            PageMgr.ShowPage<UICountDown>();
        });
    }

    private void OnClickGiveUp(string str)
    {
        PageMgr.ClosePage(this);
        CarMgr.GetInstance().PlayerCar.ContinueDie();
    }
}
