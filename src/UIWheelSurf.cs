/*
 * Prize wheel page. Awake binds six wheel slots, fills them from the prize table, sums the weights
 * and listens for SpinTimeComplete. A spin is paid either with diamonds (config "wheelsurfCost")
 * or with a rewarded video. The video path uses one SpinRewardNum and may start the SpinFreeTime
 * countdown, which a one-second timer displays. StartDraw picks a weighted prize, tweens the wheel
 * to that slot, then opens UISpinReward. m_IsComplete blocks the paid, video and close buttons
 * while the wheel turns, and Hide shows a hint for the last prize.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIWheelsurf : UIPage
{
    public UIWheelsurf() : base(UIType.Fixed, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIWheelsurf";
    }
    
    private Text m_DiamondText;
    private Image m_SpinBase02Image;

    private Button m_VideoButton;
    private Button m_DiamondButton;
    private Text m_TimeText;
    private Text m_NextFreeGetRewardTimeText;
    private List<SpinItem> m_SpinItemList = new List<SpinItem>();
    private int maxLuckDrawNum = GameDefine.SPIN_MaxTimes;

    //上轮奖池表数据
    private List<PrizeDesc> prizeList;
    //概率
    private int weight;
    //显示当天抽奖次数
    private int curLuckDrawNum;
    
    //是否抽奖完成
    private bool m_IsComplete;

    private bool m_IsShowUIScreenHint = false;
    //决定获得什么道具 范围1~6
    private int rewardId = 0;

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registCompents();
        InitData();
        setRewardData();
        
        EventManager.Add(EventEnum.SpinTimeComplete,SpinTimeComplete);
    }

    void SpinTimeComplete()
    {
        JudgeRemainTimes();
    }
    
    
    void setRewardData()
    {
        // Total weight used by StartDraw. For example, weights 10, 20 and 70 give 100.
        weight = 0;
        for (int i = 0; i < prizeList.Count; i++)
        {
            weight += prizeList[i].weight;
        }
    }

    void InitData()
    {
        prizeList = Game.TableMgr.GetInstance().GetPrizeDescList();
        for (int i = 0; i < prizeList.Count; i++)
        {
            PrizeDesc desc = prizeList[i];
            // m_SpinItemList holds the six slots from registCompents, so that must run first. A
            // prize table with more than six rows throws here.
            m_SpinItemList[i].Refresh(desc);
            
        }
        int cost = int.Parse(Game.TableMgr.GetInstance().GetConfDesc("wheelsurfCost").Value);
        m_DiamondText.text = cost.ToString();
    }

    void registCompents()
    {
        RegistCompent<UnityEngine.UI.Text>("TitleLabel").SetText("freespin_title");
        RegistCompent<UnityEngine.UI.Text>("Button2/txt").SetText("mianfei");

        RegistBtnAndClick("CloseBtn", OnCloseClick);
        RegistBtnAndClick("infoBtn", OninfoBtnClick);
        
        m_DiamondButton = RegistBtnAndClick("Button1", OnDiamondClick);
        m_VideoButton = RegistBtnAndClick("Button2", OnVideoClick);
        
        m_TimeText = RegistCompent<Text>("num");
        m_DiamondText = RegistCompent<Text>("Button1/txt");
        m_NextFreeGetRewardTimeText = RegistCompent<Text>("time");
        m_SpinBase02Image = RegistCompent<Image>("spinbase01/spinbase02");
        m_SpinBase02Image.transform.localRotation = Quaternion.identity;
        
        // Binds slots item01 to item06 in order, so slot i shows prizeList[i].
        for (int i = 1; i <= 6; i++)
        {
            var go = RegistCompent<RectTransform>("spinbase01/spinbase02/item0" + i).gameObject;
            m_SpinItemList.Add(new SpinItem(go));
        }
    }

    void OnDiamondClick(string obj)
    {
        // Clicks are ignored while a spin is in progress.
        if (!m_IsComplete)
            return;
        int wheelsurfCost = int.Parse(Game.TableMgr.GetInstance().GetConfDesc("wheelsurfCost").Value);
        // The cost is deducted and the spin starts only when this check returns true; otherwise a
        // tip is shown.
        bool isFull = Global.gPlayerData.JudgeDiamondIsFull(wheelsurfCost);
        if (isFull)
        {
            Global.gPlayerData.ConsumeDiamond(wheelsurfCost);
            StartDraw();
        }
        else
        {
            TipsMgr.GetInstance().ShowTips("DiamondUnEnoug");
        }
    }

    void OnVideoClick(string obj)
    {
        if (!m_IsComplete)
            return;
        AdsMgr.ins.RequestRewardVideoAd(() => RewardResut(true));
    }

    void RewardResut(bool isSuccess)
    {
        if (isSuccess)
        {
            //更新剩余领取奖励次数
            Global.gPlayerData.SpinRewardNum--;
            EventManager.Trigger(EventEnum.RefreshSpinRedPoint);
            if (Tools.StorageTool.GetLocalAreaType() == LocalAreaType.China)
            {
            }

            // The countdown is set to the full interval only when it has already reached zero, so
            // a running countdown is not reset.
            Global.gPlayerData.LastOffLineTime = DateTime.Now;
            if (Global.gPlayerData.SpinFreeTime <= 0)
            {
                Global.gPlayerData.SpinFreeTime = GameDefine.SPIN_MaxIntervalTimes;  
            }
            
            StartDraw();
            // The label and timer are refreshed right after the spin starts so the lowered count
            // shows at once.
            JudgeRemainTimes();
            
            SendReportTurnTableLastTime();
        }
        else
        {
            Debug.Log("观看免费领取加速视频失败");
        }
    }

    void SendReportTurnTableLastTime()
    {

        // time is the number of video spins used (maximum minus remaining). send_value scales it
        // by the interval length.
        int time = GameDefine.SPIN_MaxTimes - Global.gPlayerData.SpinRewardNum;

        if (time > 0)
        {
            int send_value = time * GameDefine.SPIN_MaxIntervalTimes;
        }
    }
    
    //判断剩余次数是否还有
    void JudgeRemainTimes()
    {
        m_VideoButton.interactable = Global.gPlayerData.SpinRewardNum > 0;
        m_TimeText.SetText("FreeNums", Global.gPlayerData.SpinRewardNum);
           
        // The timer runs only while free time remains and some spins are still spent. Any existing
        // timer with this key is destroyed first so only one repeating timer exists.
        if (Global.gPlayerData.SpinFreeTime > 0 && Global.gPlayerData.SpinRewardNum < GameDefine.SPIN_MaxTimes)
        {
            m_NextFreeGetRewardTimeText.SetText("RecoverTime", Util.ChageSecondsbyMinutes((int) Global.gPlayerData.SpinFreeTime));

            if (TimerMgr.Instance.IsRunning("SpinFreeTimeKey"))
            {
                TimerMgr.Instance.Destroy("SpinFreeTimeKey");
            }

            TimerMgr.Instance.AddTimerRepeat("SpinFreeTimeKey", 1,UpdateTime);
        }
        else
        {
            m_NextFreeGetRewardTimeText.SetText("RecoverTime", Util.ChageSecondsbyMinutes(GameDefine.SPIN_MaxIntervalTimes));
        }
    }

    /// <summary>
    /// This only displays SpinFreeTime and never changes it. It stops its own timer once the value
    /// reaches zero.
    /// </summary>
    void UpdateTime()
    {
        m_NextFreeGetRewardTimeText.SetText("RecoverTime", Util.ChageSecondsbyMinutes((int) Global.gPlayerData.SpinFreeTime));
        if (Global.gPlayerData.SpinFreeTime <= 0)
        {
            TimerMgr.Instance.Destroy("SpinFreeTimeKey");
        }
    }

    void StartDraw()
    {
        System.Random ran = new System.Random();
        // Weighted pick: RandKey lies in [0, weight). With weights 10, 20, 70 and RandKey 25, the
        // running sums are 10, then 30, so j=1 and rewardId 2. If the total weight is 0, Next
        // returns 0, no slot matches and rewardId keeps its previous value.
        int RandKey = ran.Next(0, weight);
        int value = 0;
        for (int j = 0; j < prizeList.Count; j++)
        {
            value += prizeList[j].weight;
            if (RandKey < value)
            {
                rewardId = j+1;
                break;
            }
        }

        Debug.Log("获得的奖励ID"+rewardId);
        float time = 0.5f;
        int radius = 3;
        int itemAngle = 360 / prizeList.Count; //每一格的角度范围
        // itemAngle/360 is integer division and gives 0 for any count of two or more. With six
        // prizes, itemAngle is 60 and the duration is 0.5*3 = 1.5 s.
        float tweenDuration = time * (radius + itemAngle/360);
        // Example: rewardId 2 with 60° slots gives 13*60 = 780°, two full turns plus 60°. The
        // wheel ends at slot 2's angle.
        float to = (rewardId + 12 - 1) * itemAngle;

        float number = 0f; //当前计算的角度
        m_IsComplete = false;
        
        DOTween.To(()=>number, x => number = x, to, tweenDuration)
            .SetEase(Ease.InOutSine)
            .OnUpdate(()=> 
            {
                // The angle is reduced modulo 360 on every frame.
                m_SpinBase02Image.transform.rotation= Quaternion.Euler(0, 0, (number%360f)); 
            })
            .OnComplete(()=>
            {
                SoundMgr.GetInstance().Play2DSound(AudioType.GetAward, false, 1);
                // This flag makes Hide show the screen hint for the reward.
                m_IsShowUIScreenHint = true;
                //弹出获得奖励提示
                PageMgr.ShowPage<UISpinReward>(rewardId);
                //抽奖完成
                m_IsComplete = true;
            });
    }

    void OnCloseClick(string obj)
    {
        if (!m_IsComplete)
            return;
        PageMgr.ClosePage<UIWheelsurf>();
    }

    void OninfoBtnClick(string obj)
    {
        PageMgr.ShowPage<UIWheelInfo>();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Active()
    {
        base.Active();
        m_IsShowUIScreenHint = false;
        // Turns off cache refresh on the main UI while the page is shown; Hide turns it back on.
        UIGameMain.Instance.IsCanRefreshCacheData = false;
        m_IsComplete = true;
        // Resets the wheel and unlocks the buttons each time the page opens.
        m_SpinBase02Image.transform.localRotation = Quaternion.identity;
        JudgeRemainTimes();
    }

    public override void Hide()
    {
        base.Hide();
        
        UIGameMain.Instance.IsCanRefreshCacheData = true;
        if (m_IsShowUIScreenHint)
        {
            // The hint list is indexed in parallel with the prize list, so row rewardId-1 matches
            // the prize.
            HintDesc hintDesc = Game.TableMgr.GetInstance().GetHintDescList()[rewardId-1];
            string message = hintDesc.icon + "," + hintDesc.text;
            PageMgr.ShowPage<UIScreenHint>(message);
            m_IsShowUIScreenHint = false;
        }
        if (TimerMgr.Instance.IsRunning("SpinFreeTimeKey"))
        {
            TimerMgr.Instance.Destroy("SpinFreeTimeKey");
        }
    }
}
