/*
 * Shows the end-of-race result, where m_data is a bool that is true for a win. Refresh fills in
 * the text; on a win it also advances the map level, capped at GameDefine.RoadMax, and reports it.
 * On a win, collecting the reward plays a money effect, and the page closes only when the
 * MoneyEffectPlayComplete event fires. On a loss, the back button closes it at once. Closing shows
 * the home page, may offer the rating page, rebuilds map 0, resets the car, and removes this page
 * after 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEndFight : UIPage {
    public UIEndFight()
        : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/EndFight";
        topmode = UITopMode.AddTop;
    }

    private Text m_TitleText;
    private Button m_BackBtn;
    private Text m_LevelText;
    private Text m_MoneyText;
    private Text m_RewardText;
    private Text m_DoubleText;
    private Image m_RewardImg;
    private Button m_VideoBtn;
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registerCompents();
    }

    private void registerCompents()
    {
        m_TitleText = this.RegistCompent<Text>("TitleText");
        m_LevelText = this.RegistCompent<Text>("LevelText");
        m_MoneyText = this.RegistCompent<Text>("MoneyText");

        m_RewardText = this.RegistCompent<Text>("Group_V/RewardBtn/Text");
        m_DoubleText = this.RegistCompent<Text>("Group_V/DoubleBtn/Text");
        m_DoubleText.SetText("threeReceive");

        this.RegistCompent<Text>("Desc").SetText("CarGood");

       
        m_RewardImg = this.RegistCompent<Image>("bg (1)");
        m_BackBtn = RegistBtnAndClick("Group_V/RewardBtn", OnBackClick);
        m_VideoBtn = RegistBtnAndClick("Group_V/DoubleBtn", OnVideoBtnClick);

    }

    private void OnVideoBtnClick(string obj)
    {
        //锁定双倍领取钻石和返回按钮
        InteractableButton(false);
        // The buttons stay locked until the page is re-activated or the result reports failure.
        AdsMgr.ins.RequestRewardVideoAd(() => RewardResut(true));
    }

    private void RewardResut(bool isSuccess)
    {
        if(isSuccess)
        {

            if (Tools.StorageTool.GetLocalAreaType()== LocalAreaType.China)
            {
            }

            GameInit.g_Init.IsPlay = false;
            // The multiplier comes from the config entry end_video_num. With a reward of 50 and a
            // value of 3, the player gets 150 diamonds.
            int doubleNum = Util.Str2Int(Game.TableMgr.GetInstance().GetConfDesc(Excel_Conf.end_video_num).Value);
          
            // decimal.ToInt32 truncates toward zero, so 12.7 becomes 12. A value outside the int
            // range throws.
            Global.gPlayerData.ChangeDiamond(decimal.ToInt32(curMoney)*doubleNum);

            // The page closes only when this effect finishes, through MoneyEffectPlayComplete.
            MoneyEffectMgr.GetInstance().ShowMoneyEffect(GetCurrency().DiamondTrans.position, MoneyType.Diamond);
        }
        else
        {
            InteractableButton(true);
            Debug.Log("观看领取双倍奖励视频失败");
        }
    }

    private void CloseBeForFun()
    {
        PageMgr.ShowPage<UIHome>();
        // Shown only while the player has not yet claimed the rating reward.
        showUIAppraise();
        NewMapRoad.Inst().CreateMap(0);
        CarMgr.GetInstance().ResetPosCar();

        // The coroutine runs on LoadingMgr.Inst, and the page closes 0.2 seconds after the home
        // page is shown.
        LoadingMgr.Inst.StartCoroutine(DelayTimeClose());
        
    }

    IEnumerator DelayTimeClose()
    {
        yield return new WaitForSeconds(0.2f);
        PageMgr.ClosePage<UIEndFight>();
    }

    private void OnBackClick(string obj)
    {
        //锁定双倍领取钻石和返回按钮
        InteractableButton(false);

        GameInit.g_Init.IsPlay = false;
        CameraMgr.g_Init.ChangeCameraPosAndRotation();
        // The bool cast throws if m_data is not a boxed bool.
        bool isWin = (bool)m_data;
        if (isWin)
        {
            // On a win, the reward is paid here and closing waits for the money effect. On a loss,
            // nothing is paid and the page closes now.
            Global.gPlayerData.ChangeDiamond(decimal.ToInt32(curMoney));
            MoneyEffectMgr.GetInstance().ShowMoneyEffect(GetCurrency().DiamondTrans.position, MoneyType.Diamond);
        }
        else
        {
            CloseBeForFun();
        }
    }

    private void showUIAppraise()
    {
        if (Global.gPlayerData.isAppraise)
        {
            return;
        }
        PageMgr.ShowPage<UIAppraise>();
    }

    private decimal curMoney;

    public override void Refresh()
    {
        base.Refresh();
        // The in-race progress page is closed as soon as results appear.
        PageMgr.ClosePage<UIProgress>();

       
        bool isWin = (bool)m_data;
        m_LevelText.SetText("Level", Global.gPlayerData.iMapLevel.ToString());
        // Read before the win branch raises iMapLevel, so it is the reward of the map just
        // finished.
        curMoney = NewMapRoad.Inst().GetCurMaplRewardDiamonds();
        m_RewardText.SetText("GetReward");
       
        m_MoneyText.gameObject.SetActive(true);
        m_RewardImg.gameObject.SetActive(true);
        if (isWin)
        {
            m_TitleText.SetText("ChallengeSucceed");
            m_VideoBtn.gameObject.SetActive(true);
            int roadMax = GameDefine.RoadMax;
            // The level stops at RoadMax. At RoadMax the else branch only reassigns the same
            // value.
            if (Global.gPlayerData.iMapLevel < roadMax)
            {
                Global.gPlayerData.iMapLevel++;
            }
            else
            {
                Global.gPlayerData.iMapLevel = roadMax;
            }
            EventManager.Trigger(EventEnum.ChangeLevel);
            // The new level, not the level just played, is reported as the score.
            GameCenterManager.GetInstance().ReportScore("drift_hero", Global.gPlayerData.iMapLevel);
        }
        else
        {
            m_RewardText.SetText("BackMainUI");
            m_MoneyText.gameObject.SetActive(false);
            m_RewardImg.gameObject.SetActive(false);
            m_VideoBtn.gameObject.SetActive(false);
            m_TitleText.SetText("ChallengeFail");
        }
        ExtendTool.FormatCoin(m_MoneyText, curMoney);

      
        // FormatCoin writes the text first, and this adds the "x " prefix in front of it.
        m_MoneyText.text = "x " + m_MoneyText.text;
    }

    public override void Active()
    {
        base.Active();

        // Input and the UI camera are re-enabled here only after a loss.
        if (!(bool)m_data)
        {
            UIRoot.Instance.EnableEventSystem(true);
            UIRoot.Instance.EnableUICamera(true);
        }

        // Removed in Hide one frame later, through DelayRemoveEvent.
        EventManager.Add(EventEnum.MoneyEffectPlayComplete, MoneyEffectPlayComplete);
        InteractableButton(true);
    }

    void MoneyEffectPlayComplete()
    {
        CloseBeForFun();
    }

    public override void Hide()
    {
        base.Hide();
        LoadingMgr.Inst.StartCoroutine(DelayRemoveEvent());
    }

    IEnumerator DelayRemoveEvent()
    {
        yield return new WaitForEndOfFrame();
        // Waits until the end of the frame before unsubscribing.
        EventManager.Remove(EventEnum.MoneyEffectPlayComplete, MoneyEffectPlayComplete);
    }

    private void InteractableButton(bool isInter)
    {
        m_BackBtn.interactable = isInter;
        m_VideoBtn.interactable = isInter;
    }
}
