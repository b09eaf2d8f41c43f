/*
 * Offers to upgrade one car by a given number of levels, paid for with a rewarded video or with
 * diamonds. Each refresh unpacks the car and the level step from the page data. It then shows the
 * current and target car table rows side by side, with the diamond price. Either payment calls
 * upgradeGuns on that car and closes the page. Hide records the current time as the last free
 * upgrade.
 */
using System;
using System.Collections.Generic;
using Tools;
using UnityEngine;
using UnityEngine.UI;

public class UIFreeUp : UIPage
{
    private Button _btnClose;
    private Button _btnVideo;
    private Button _btnDiamond;

    private Image _curImage;
    private Image _UpLevelImage;

    private Text _DiamondText;

    private Text _CurText;
    private Text _UpText;

    private Text _CurLvText;
    private Text _UpLvText;

    private CarItem item;
    private int upLv;

    public UIFreeUp() : base(UIType.Fixed, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIFreeUp";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registerCompents();
    }

    private void registerCompents()
    {
        _btnClose = RegistBtnAndClick("CloseBtn", onBtnClose);
        _btnVideo = RegistBtnAndClick("VideoButton", onBtnVideo);
        _btnDiamond = RegistBtnAndClick("DiamondButton", onBtnDiamond);

        _curImage = RegistCompent<Image>("Icon");
        _UpLevelImage = RegistCompent<Image>("NextIcon");

        _DiamondText = RegistCompent<Text>("DiamondButton/Text");
        _CurText = RegistCompent<Text>("Icon/NameLabel");
        _UpText = RegistCompent<Text>("NextIcon/NameLabel");
        _CurLvText = RegistCompent<Text>("Icon/Lv");
        _UpLvText = RegistCompent<Text>("NextIcon/Lv");

        Text txt = RegistCompent<Text>("TitleLabel");
        ExtendTool.SetText(txt, "freeUpgrade");

        txt = RegistCompent<Text>("DescLabel");
        ExtendTool.SetText(txt, "upgradeCar");

        txt = RegistCompent<Text>("VideoButton/Text");
        ExtendTool.SetText(txt, "mianfei");

    }

    private void onBtnClose(string obj)
    {
        PageMgr.ClosePage<UIFreeUp>();
    }

    private void onBtnVideo(string obj)
    {
        AdsMgr.ins.RequestRewardVideoAd(() => PlayComplete(true));
    }

    private void PlayComplete(bool isSuc)
    {
        if (isSuc)
        {
            UpdateReward();
            if (StorageTool.GetLocalAreaType() == LocalAreaType.China)
            {
            }
        }
        else
        {
            Debug.Log("车升级广告播放失败");
        }
    }

    private void UpdateReward()
    {
        // Uses item and upLv as set by the most recent RefreshUI.
        item.upgradeGuns(upLv);
        onBtnClose(null);
    }

    private void onBtnDiamond(string obj)
    {
        int want = GameDefine.FreeUpGradeCarDiamond;
        // Diamonds are spent only when JudgeDiamondIsFull accepts the price. Otherwise a tip is
        // shown and nothing changes.
        if (Global.gPlayerData.JudgeDiamondIsFull(want))
        {
            Global.gPlayerData.ConsumeDiamond(want);
            UpdateReward();

        }
        else
        {
            TipsMgr.GetInstance().ShowTips("DiamondUnEnoug");
        }
    }

    private void RefreshUI()
    {
        List<object> myData = m_data as List<object>;
        // m_data must be a List<object> holding a boxed int step at index 0 and the CarItem at
        // index 1. Unboxing anything but an int at index 0 throws InvalidCastException.
        upLv = (int)myData[0];
        item = (CarItem)myData[1];
        CarDesc curDesc = Game.TableMgr.GetInstance().GetCarDesc(item.GunId);
        // The target row is found by adding the step to GunId, so GunId 7 with a step of 2 looks
        // up row 9.
        CarDesc upLvDesc = Game.TableMgr.GetInstance().GetCarDesc(item.GunId + upLv);

        _curImage.sprite = ResourceMgr.LoadSprite("UIAtlas/Shadow/shadow_" + curDesc.icon);
        _UpLevelImage.sprite = ResourceMgr.LoadSprite("UIAtlas/Shadow/shadow_" + upLvDesc.icon);

        ExtendTool.SetText(_CurText, curDesc.name);
        ExtendTool.SetText(_UpText, upLvDesc.name);
        // The level labels show each row's ID, not upLv.
        _CurLvText.text = "Lv." + curDesc.ID;
        _UpLvText.text = "Lv." + upLvDesc.ID;
    }

    public override void Refresh()
    {
        base.Refresh();

        RefreshUI();

        InitUI();
    }

    private void InitUI()
    {
        _DiamondText.text = GameDefine.FreeUpGradeCarDiamond.ToString();
    }

    public override void Active()
    {
        base.Active();
    }

    public override void Hide()
    {
        base.Hide();
        // Stored as the ticks of local DateTime.Now, and set whether or not an upgrade happened.
        Global.gPlayerData.LastFreeUpgrade = DateTime.Now.Ticks;
    }
}
