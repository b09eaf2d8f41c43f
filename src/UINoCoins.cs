/*
 * Pop-up opened from the home coin bar. It requests an interstitial on activation and grants 1000
 * coins after a rewarded video; either button closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINoCoins : UIPage
{
    public static UINoCoins Ins;

    Transform btnGiveUp;

    int freeCoinsValue = 1000;

    public UINoCoins() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UINoCoins";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        Ins = this;
        RegisterCompents();
        RegisterEvents();
    }

    public override void Active()
    {
        base.Active();
        AdsMgr.ins.RequestNativeInterstitialAd(null);
    }

    // 注册组件
    void RegisterCompents()
    {
        btnGiveUp = RegistCompent<Transform>("btnGiveUp");

        RegistBtnAndClick("btnGetCoins", OnClickGetCoins);
        RegistBtnAndClick("btnGiveUp", OnClickGiveUp);
    }

    //注册事件
    void RegisterEvents()
    {
        
    }

    void OnClickGetCoins(string str)
    {
        AdsMgr.ins.RequestRewardVideoAd(() => OnClickGetCoinsCallBack());
    }

    void OnClickGetCoinsCallBack()
    {
        // After the reward, the coin text updates, a tip shows the amount, the page closes, and
        // the home attribute rows redraw so their buttons match the new balance.
        DataMgr.Ins.coin += freeCoinsValue;
        EventManager.Trigger(EventEnum.RefreshCoinText);
        PageMgr.ShowPage<UITips>("金币 +" + freeCoinsValue);
        PageMgr.ClosePage(this);
        //更新免费升级按钮的状态
        EventManager.Trigger<CarAttributeType>(EventEnum.RefreshCarAttribute, CarAttributeType.Speed);
        EventManager.Trigger<CarAttributeType>(EventEnum.RefreshCarAttribute, CarAttributeType.Force);
        EventManager.Trigger<CarAttributeType>(EventEnum.RefreshCarAttribute, CarAttributeType.Balance);
    }
    void OnClickGiveUp(string str)
    {
        PageMgr.ClosePage(this);
        // Giving up also requests an interstitial with no callback.
        AdsMgr.ins.RequestNativeInterstitialAd(null);
    }
}
