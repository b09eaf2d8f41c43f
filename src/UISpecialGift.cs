/*
 * Gift pop-up with three boxes under layout, each opened by a free button or by a reward video,
 * and every opening grants a random coin amount. Refresh closes all boxes, shows each btnOpen,
 * hides the video buttons and Continue, and zeroes openTime. The first opening shows Continue and
 * moves every other box to its video button, so later boxes cost a video. Continue closes the page
 * and rebuilds the home scene.
 */
using DG.Tweening;
using UnityEngine;
using System;
using UnityEngine.UI;

public class UISpecialGift : UIPage {
    public static UISpecialGift Ins;
    public UISpecialGift () : base (UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UISpecialGift";
    }
    private Transform layout;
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
    void RegisterCompents()
    {
        layout = RegistCompent<Transform>("layout");
        RegistBtnAndClick("btnContinue", OnClickContinue);
        RegistBtnAndClick("layout/item1/btnOpen",(str) => {
            OnClickOpen(1);
        });
        RegistBtnAndClick("layout/item2/btnOpen", (str) => {
            OnClickOpen(2);
        });
        RegistBtnAndClick("layout/item3/btnOpen", (str) => {
            OnClickOpen(3);
        });

        RegistBtnAndClick("layout/item1/btnOpenVideo", (str) => {
            OnClickOpenByVideo(1);
        });
        RegistBtnAndClick("layout/item2/btnOpenVideo", (str) => {
            OnClickOpenByVideo(2);
        });
        RegistBtnAndClick("layout/item3/btnOpenVideo", (str) => {
            OnClickOpenByVideo(3);
        });
    }
    void RegisterEvents()
    {
        
    }

    /// <summary>
    /// Counts box openings since the last Refresh; only the first one changes which buttons are
    /// offered.
    /// </summary>
    int openTime=0;
    public override void Refresh()
    {
        base.Refresh();
        for (int i=0;i< layout.childCount; i++)
        {
            layout.GetChild(i).Find("box1").gameObject.SetActive(true);
            layout.GetChild(i).Find("box2").gameObject.SetActive(false);
            layout.GetChild(i).Find("btnOpen").gameObject.SetActive(true);
            layout.GetChild(i).Find("btnOpenVideo").gameObject.SetActive(false);
        }
        transform.Find("btnContinue").gameObject.SetActive(false);
        openTime = 0;

    }
    /// <summary>
    /// 1-based index of the box being opened, set just before RandomReward runs.
    /// </summary>
    int openId = 0;
    void OnClickOpen(int id)
    {
        openId = id;
        RandomReward();
    }

    void OnClickOpenByVideo(int id)
    {
        openId = id;
        // The box opens only from the video callback, and openId is set beforehand so the callback
        // reveals the box that was clicked.
        AdsMgr.ins.RequestRewardVideoAd(() => {
            OnClickOpenCallBack();
        });
    }
    void OnClickOpenCallBack()
    {
        RandomReward();
    }
    void RandomReward()
    {
        openTime++;
        // On the first opening every unchosen box loses btnOpen and gains btnOpenVideo; after that
        // the buttons are left as they are.
        if (openTime == 1)
        {
            transform.Find("btnContinue").gameObject.SetActive(true);
            for (int i=0;i< layout.childCount; i++)
            {
                if (openId!=i+1)
                {
                    var child = layout.GetChild(i);
                    child.Find("btnOpen").gameObject.SetActive(false);
                    child.Find("btnOpenVideo").gameObject.SetActive(openId==i+1?false:true);
                }
            }
        }
        // openId minus 1 turns the id into a child index, for example box 2 is child 1, so item1
        // to item3 must be layout's children in that order.
        layout.GetChild(openId-1).Find("box1").gameObject.SetActive(false);
        layout.GetChild(openId - 1).Find("box2").gameObject.SetActive(true);
        layout.GetChild(openId - 1).Find("btnOpen").gameObject.SetActive(false);
        layout.GetChild(openId - 1).Find("btnOpenVideo").gameObject.SetActive(false);
        // Random.Range with int bounds excludes the upper one, giving 1 to 100. Rolls of 40 or
        // less give 150 coins (40%), 41 to 70 give 3000 (30%), and 71 to 100 give 200 (30%); for
        // example, a roll of 55 adds 3000.
        var index = UnityEngine.Random.Range(1, 101);
        if (index <= 40)
        {
            DataMgr.Ins.coin += 150;
            // Fired after each coin change so that coin displays show the new total.
            EventManager.Trigger(EventEnum.RefreshCoinText);
            PageMgr.ShowPage<UITips> ("金币 +150" );
        }
        else if (index > 40 && index <= 70)
        {
            DataMgr.Ins.coin += 3000;
            EventManager.Trigger(EventEnum.RefreshCoinText);
            PageMgr.ShowPage<UITips>("金币 +3000");
        }
        else
        {
            DataMgr.Ins.coin += 200;
            EventManager.Trigger(EventEnum.RefreshCoinText);
            PageMgr.ShowPage<UITips>("金币 +200");
        }
    }
    void OnClickContinue(string str) {
        PageMgr.ClosePage(this);
        OnHomePage();
    }
    /// <summary>
    /// Leaves play mode, moves the camera, rebuilds the map with 0, resets the car, then shows
    /// UIHome and calls its gift box pop-up, in that order.
    /// </summary>
    void OnHomePage()
    {
        GameInit.g_Init.IsPlay = false;
        CameraMgr.g_Init.ChangeCameraPosAndRotation();
        NewMapRoad.Inst().CreateMap(0);
        CarMgr.GetInstance().ResetPosCar();
        PageMgr.ShowPage<UIHome>();
        UIHome.Ins.ShowGiftBoxPop(null);
    }
}
