/*
 * Offers one randomly chosen free bonus, paid for with a rewarded video or with diamonds. Each
 * refresh draws a row from the free bonus table by weight and shows its icon, rate, text and the
 * diamond price. Claiming grants timed money speed-up for type 1 or drops a free car otherwise,
 * then closes the page. Hide resets the bonus cooldown, turns UIGameMain's cache refresh back on
 * after Active paused it, and shows a hint page if a reward was taken.
 */
using System;
using System.Collections.Generic;
using Tools;
using UnityEngine;
using UnityEngine.UI;

public class UIFreeBonus : UIPage
{
    private Button m_DiamondButton;

    private Button m_VideoButton;

    private Text m_TitleTxt;

    private Text m_DescTxt;

    private Image m_Icon;

    private Text m_NumTxt;

    private Text m_DiamondTxt;

    int rewardID;
    FreeFonusDesc freeFonusDesc;
    /// <summary>
    /// Set by either claim path and read in Hide. Active clears it on each showing.
    /// </summary>
    bool isGetReward;

    public UIFreeBonus() : base(UIType.Fixed, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIFreeBonus";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registerCompents();
    }

    private void registerCompents()
    {
        Text text = RegistCompent<Text>("TitleLabel");
        ExtendTool.SetText(text, "FreeBonus");

        text = RegistCompent<Text>("VideoButton/Text");
        ExtendTool.SetText(text, "mianfei");

        m_DescTxt = RegistCompent<Text>("DescLabel");
        RegistBtnAndClick("CloseBtn", OnCloseClick);
        m_DiamondButton = RegistBtnAndClick("DiamondButton", OnDiamondClick);
        m_VideoButton = RegistBtnAndClick("VideoButton", OnVideoClick);
        m_NumTxt = RegistCompent<Text>("Icon/bg/num");
        m_DiamondTxt = RegistCompent<Text>("DiamondButton/Text");
        m_Icon = RegistCompent<Image>("Icon");
    }

    private void RefrshUI()
    {
        rewardID = GetID();
        freeFonusDesc = Game.TableMgr.GetInstance().GetFreeFonusDesc(rewardID);
        // Type 1 is the money bonus. Every other type gets the car icon, matching the branch in
        // GetReward.
        if (freeFonusDesc.type == 1)
        {
            m_Icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/money");

        }
        else
        {
            m_Icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/free1");
        }
        m_NumTxt.text = freeFonusDesc.rate.ToString();
        ExtendTool.SetText(m_DescTxt, freeFonusDesc.desc);
        m_DiamondTxt.text = GameDefine.BuyFreeFounsDiamond.ToString();
    }

    private int GetID()
    {
        List<FreeFonusDesc> list = Game.TableMgr.GetInstance().GetFreeFonusDescList();
        int total = 0;
        for (int i = 0; i < list.Count; i++)
        {
            total += list[i].weigth;
        }
        // Weighted pick. With weights 3, 1 and 6 the total is 10 and r is 0–9: r 0–2 gives the
        // first row, 3 the second and 4–9 the third. Rows with weight 0 are never chosen, and an
        // empty list or all-zero weights returns -1.
        int r = UnityEngine.Random.Range(0, total);
        int weightSum = 0;
        for (int i = 0; i < list.Count; i++)
        {
            weightSum += list[i].weigth;
            if (r < weightSum)
            {
                return list[i].id;
            }
        }
        return -1;
    }

    private void OnVideoClick(string obj)
    {
        AdsMgr.ins.RequestRewardVideoAd(() => OnRewardResult(true));
    }

    private void OnRewardResult(bool isSuccess)
    {
        if (isSuccess)
        {
            // The flag is set before closing so that Hide sees it and shows the hint page.
            isGetReward = true;
            OnCloseClick(null);
            GetReward();
            if (StorageTool.GetLocalAreaType() == LocalAreaType.China)
            {
            }
        }
        else
        {
            Debug.Log("观看免费获取车视频失败");
        }
    }

    private void OnDiamondClick(string obj)
    {
        if (Global.gPlayerData.JudgeDiamondIsFull(GameDefine.BuyFreeFounsDiamond))
        {
            Global.gPlayerData.ConsumeDiamond(GameDefine.BuyFreeFounsDiamond);
            GetReward();
            isGetReward = true;
            OnCloseClick(null);
        }
        else
        {
            TipsMgr.GetInstance().ShowTips("DiamondUnEnoug");
        }

    }

    private void GetReward()
    {
        if (freeFonusDesc.type == 1)
        {
            // Adds the row's time to Money5Time and tells listeners to redraw the speed-up.
            Global.gPlayerData.Money5Time += freeFonusDesc.time;
            EventManager.Trigger(EventEnum.Refresh_5_SpeedUp);
        }
        else
        {
            PowerUpMgr.CreateFreeDropCar(4, true);
        }
    }

    private void OnCloseClick(string obj)
    {
        PageMgr.ClosePage<UIFreeBonus>();
    }

    public override void Refresh()
    {
        base.Refresh();

        RefrshUI();
    }

    public override void Active()
    {
        base.Active();
        UIGameMain.Instance.IsCanRefreshCacheData = false;
        isGetReward = false;
    }

    public override void Hide()
    {
        base.Hide();
        // Runs on every hide, claimed or not, and restarts the bonus countdown.
        Global.gPlayerData.FreeBonusTime = GameDefine.FreeBonusTime;
        UIGameMain.Instance.IsCanRefreshCacheData = true;
        if (isGetReward)
        {
            // UIScreenHint receives the hint image and hint text joined by a comma.
            string str = freeFonusDesc.hintImage + "," + freeFonusDesc.hintText;
            PageMgr.ShowPage<UIScreenHint>(str);
        }
    }
}
