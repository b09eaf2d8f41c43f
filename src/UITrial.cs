/*
 * Pop-up offering up to two locked cars to try for a run, each paid for by a reward video. Refresh
 * takes the cars whose isUnlock is false, shuffles them, and for the first two picks a random
 * level, sets that car's sprite on layout child i and stores its model id in carItems. A trial
 * click plays a video, then creates that car and starts the run. Continue starts without a trial,
 * and Back just closes and asks for an interstitial ad. OnGameStart moves the camera, then starts
 * play directly, through the guide or through the fog and countdown.
 */
using DG.Tweening;
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class UITrial : UIPage
{
    public static UITrial Ins;
    public UITrial() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UITrial";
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
        AdsMgr.ins.RequestNativeInterstitialAd(() =>
        {
            AdsMgr.ins.RequestAds(AdsMgr.AdsType.ShowWaterFallPatch, AdsMgr.ins.m_PatchAdParam);
        });
    }
    public override void Hide()
    {
        base.Hide();
        AdsMgr.ins.RequestAds(AdsMgr.AdsType.CloseWaterFallPatch, AdsMgr.ins.m_PatchAdParam);
    }
    void RegisterCompents()
    {
        RegistBtnAndClick("btnContinue", OnClickBtnContinue);
        RegistBtnAndClick("btnBack", OnClickBtnBack);

        layout = RegistCompent<Transform>("layout");
        RegistBtnAndClick("layout/Item1/btnTrial", (str) => {
            OnClickTrial(1);
        });
        RegistBtnAndClick("layout/Item2/btnTrial", (str) => {
            OnClickTrial(2);
        });
    }
    int trialId;
    /// <summary>
    /// Rebuilt on every Refresh; entry i matches layout child i and the button id i+1.
    /// </summary>
    List<TrialCarItem> carItems=new List<TrialCarItem>();
    void RegisterEvents()
    {

    }
    public override void Refresh()
    {
        base.Refresh();
        var trialCars = DataMgr.Ins.carAttributes.FindAll((item) => {
            if (item.isUnlock == false)
                return true;
            else
                return false;
        });
        // Shuffled by one random key per car, so every order is equally likely.
        trialCars = trialCars.OrderBy((item) => UnityEngine.Random.Range(0, int.MaxValue)).ToList();
        carItems = new List<TrialCarItem>();
        for (int i=0;i< trialCars.Count; i++)
        {
            // Caps the offer at two cars, matching the Item1 and Item2 buttons; with fewer locked
            // cars, fewer slots are filled.
            if (i > 1)
                break;
            TrialCarItem item = new TrialCarItem();
            // Int Range excludes 5, so the level is 1 to 4, and the same level picks both the
            // model id and the sprite.
            var lvRandom = UnityEngine.Random.Range(1, 5);
            item.carId = DataMgr.Ins.GetCarAttribute(trialCars[i].carId).GetCarModelId(lvRandom);
            var child = layout.GetChild(i);
            child.Find("car").GetComponent<Image>().sprite = DataMgr.Ins.GetCarAttribute(trialCars[i].carId).GetSpriteByLevel(lvRandom);
            carItems.Add(item);
        }
    }
    void OnClickTrial(int id)
    {
        // The 1-based button id picks the entry, so Item2 reads carItems[1].
        var carItem= carItems[id - 1];
        trialId = carItem.carId;
        AdsMgr.ins.RequestRewardVideoAd(() => {
            // The chosen model id is captured here, so the car is created only once the video
            // callback runs.
            OnClickTrialCallBack(carItem.carId);
        });
    }
    void OnClickTrialCallBack(int carId)
    {
        CarMgr.GetInstance().CreateCar(carId);
        PageMgr.ClosePage(this);
        OnGameStart();
    }
    void OnClickBtnContinue(string str)
    {
        PageMgr.ClosePage(this);
        OnGameStart();
    }
    void OnClickBtnBack(string str)
    {
        PageMgr.ClosePage(this);
        AdsMgr.ins.RequestNativeInterstitialAd(null);
    }
    void OnGameStart()
    {
        CameraMgr.g_Init.ChangeRunPos();
        // In test mode play starts at once. Otherwise the guide is shown while GuideMgr.Second is
        // set, and if it is not, the fog opens with the map's sky colour before the countdown.
        if (GameInit.g_Init.isTest)
        {
            GameInit.g_Init.IsPlay = true;
            CarMgr.GetInstance().PlayerCar.StartPlay();
        }
        else
        {
            if (GuideMgr.Second != null)
            {
                if (UIGuide.instance != null)
                {
                    UIGuide.instance.SetPosition(false);
                }
                // The guide step is set to Guide02 before UIGuideFight is shown.
                Global.gPlayerData.iGuideId = GuideEnum.Guide02;
                PageMgr.ShowPage<UIGuideFight>();
            }
            else
            {
                FogMgr.GetInstance().OpenFog(NewMapRoad.Inst().skyColor());
                PageMgr.ShowPage<UICountDown>();
            }
        }
        // UIHome is closed on every path, after the run has been started.
        PageMgr.ClosePage<UIHome>();
    }
}
/// <summary>
/// Holds the model id chosen for one trial slot during Refresh.
/// </summary>
public class TrialCarItem
{
    public int carId;
}
