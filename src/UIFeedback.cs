/*
 * Trades all of the player's DaiBi back for money at the configured daibi_recycle rate. Refresh
 * computes the payout and fills the texts. Confirming zeroes the DaiBi, adds the payout and plays
 * a money effect, with both buttons disabled while it runs. The close button comes back when
 * MoneyEffectPlayComplete fires; Active subscribes to that event, and it is unsubscribed at the
 * end of a frame after Hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFeedback : UIPage
{
    private Button m_CloseBtn;

    private Button m_YesBtn;

    private Text m_MoneyNumText;

    private Text m_DaibiNum;

    /// <summary>
    /// Set on every Refresh from the DaiBi owned then. For example, 12 DaiBi at a rate of 500
    /// gives 6,000.
    /// </summary>
    private decimal money;
    public UIFeedback() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIFeedback";
        topmode = UITopMode.AddTop;
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        registCompents();
    }

    void registCompents()
    {
        //close Button
        m_CloseBtn = RegistBtnAndClick("CloseBtn", OnBtnClose);

        m_YesBtn = RegistBtnAndClick("yesBtn", OnBtnYes);
        Text txt = RegistCompent<Text>("TitleLabel");
        ExtendTool.SetText(txt, "recycleTitle");
        txt = RegistCompent<Text>("Desc1");
        ExtendTool.SetText(txt, "recycleDesc1");
        txt = RegistCompent<Text>("Desc3");
        ExtendTool.SetText(txt, "recycleDesc3");
        txt = RegistCompent<Text>("Desc4");
        ExtendTool.SetText(txt, "recycleDesc4");
        txt = RegistCompent<Text>("Desc5");
        ExtendTool.SetText(txt, "recycleDesc5");
        txt = RegistCompent<Text>("yesBtn/Text");
        ExtendTool.SetText(txt, "recycleBtn");
    }

    void OnBtnYes(string obj)
    {
        // The yes button stays disabled until the next Active, so the payout is taken once per
        // showing. Close is re-enabled when the effect finishes.
        InteractableButton(false);
        m_YesBtn.interactable = false;
        Global.gPlayerData.iOwnDaiBi = 0;
        Global.gPlayerData.ChangeMoney(money);
        // The effect starts from the MoneyTrans position of the currency display.
        MoneyEffectMgr.GetInstance().ShowMoneyEffect(GetCurrency().MoneyTrans.position, MoneyType.Money);
        EventManager.Trigger(EventEnum.GetFeedBackReward);
    }

    void OnBtnClose(string obj)
    {
        PageMgr.ClosePage<UIFeedback>();
    }

    public override void Refresh()
    {
        base.Refresh();
        decimal daiBiNum = Global.gPlayerData.iOwnDaiBi;
        money = daiBiNum * Excel_Conf.GetConfigIntValue(Excel_Conf.daibi_recycle);

        string daibi_str = ExtendTool.GetFormatCoin(daiBiNum, 0);
        string money_str = ExtendTool.GetFormatCoin(money, 0);
        // Desc2 gets the DaiBi and money strings as format arguments, the same strings shown in
        // moneyNum and daibiNum.
        ExtendTool.SetText(RegistCompent<Text>("Desc2"), "recycleDesc2", daibi_str, money_str);
        RegistCompent<Text>("moneyNum").text = money_str;
        RegistCompent<Text>("daibiNum").text = daibi_str;
    }

    public override void Active()
    {
        base.Active();
        EventManager.Add(EventEnum.MoneyEffectPlayComplete, MoneyEffectPlayComplete);
        InteractableButton(true);
        m_YesBtn.interactable = true;
    }

    void InteractableButton(bool isInter)
    {
        m_CloseBtn.interactable = isInter;
    }

    void MoneyEffectPlayComplete()
    {
        CloseBeForFun();
    }

    void CloseBeForFun()
    {
        InteractableButton(true);
    }

    public override void Hide()
    {
        base.Hide();
        // Unsubscribing waits until end of frame in a coroutine run on LoadingMgr.Inst, so it
        // happens after Hide has returned.
        LoadingMgr.Inst.StartCoroutine(DelayRemoveEvent());
    }

    IEnumerator DelayRemoveEvent()
    {
        yield return new WaitForEndOfFrame();
        EventManager.Remove(EventEnum.MoneyEffectPlayComplete, MoneyEffectPlayComplete);
    }
}
