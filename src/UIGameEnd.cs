/*
 * End-of-round page that reads a win flag from its data, shows the win or lose panel, credits
 * coins one per frame and, on a win, advances the map level. Continue plays a money effect; when
 * that effect reports completion, CorDelayCmp waits and then opens the next page: car-unlock
 * progress, the special gift, or home. Active opens the interstitial and patch ads, and Hide
 * closes the patch ad.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIGameEnd : UIPage
{
    #region Attr
    private Button btnContinue;
    /// <summary>
    /// Coins credited by CorCoinCount after a win or a loss, one per frame.
    /// </summary>
    private int coinWin = 100;
    private int coinLose = 10;
    private int maxCoin = 0;
    private int curCoin = 0;

    private static System.Action hk;
    #endregion

    #region default
    public UIGameEnd() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIGameEnd";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        RegisterCompents();
        RegisterEvents();
    }
    #endregion

    #region private

    private void RegisterCompents()
    {
        btnContinue = RegistCompent<Button>("btnContinue");
        RegistBtnAndClick("btnContinue", OnClickContinue);
        RegistBtnAndClick("coinTop", OnClickShowNoCoins);
    }

    private void RegisterEvents()
    {
        EventManager.Add(EventEnum.RefreshCoinText, RefreshCoinText);
        EventManager.Add(EventEnum.MoneyEffectPlayComplete, OnMoneyEffectPlayCmp);
    }

    public override void Refresh()
    {
        base.Refresh();
        // The page must be shown with a boxed bool; any other data fails this cast.
        bool isWin = (bool)m_data;
        transform.Find("win").gameObject.SetActive(isWin);
        transform.Find("lose").gameObject.SetActive(!isWin);
        RefreshCoinText();
        // The count runs as a coroutine on LoadingMgr.Inst, and the Continue button stays disabled
        // until it finishes.
        LoadingMgr.Inst.StartCoroutine(CorCoinCount(isWin));
        PageMgr.ClosePage<UIProgress>();
        if (isWin)
        {
            int mapMax = GameDefine.RoadMax;
            // Below the cap the level goes up by one; at or above it the level is set to RoadMax,
            // which also pulls down any value above the cap.
            if (Global.gPlayerData.iMapLevel < mapMax)
            {
                Global.gPlayerData.iMapLevel += 1;
            }
            else
            {
                Global.gPlayerData.iMapLevel = mapMax;
            }
            EventManager.Trigger(EventEnum.ChangeLevel);
            GameCenterManager.GetInstance().ReportScore("drift_hero", Global.gPlayerData.iMapLevel);
            // In the code here this counter goes up only on wins.
            GlobalData.curGameEndTimes += 1;
        }
    }

    public override void Active()
    {
        base.Active();
        // The event system and UI camera are switched back on only for a loss.
        if (!(bool)m_data)
        {
            UIRoot.Instance.EnableEventSystem(true);
            UIRoot.Instance.EnableUICamera(true);
        }
        // The patch ad is requested from the interstitial request's callback, so it follows that
        // request.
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

    private void RefreshCoinText()
    {
        RegistCompent<Text>("coinTop/value").text = DataMgr.Ins.coin.ToString();
    }

    /// <summary>
    /// Disables the button so one effect plays; the page then moves on from the
    /// MoneyEffectPlayComplete handler.
    /// </summary>
    private void OnClickContinue(string str)
    {
        btnContinue.interactable = false;
        Vector3 worldPos = RegistCompent<Transform>("coinTop/coin").position;
        MoneyEffectMgr.GetInstance().ShowMoneyEffect(worldPos, MoneyType.Money);
    }

    private void OnClickShowNoCoins(string str)
    {
        PageMgr.ShowPage<UINoCoins>();
    }

    /// <summary>
    /// A win runs 100 iterations, one per frame, so both the shown count and the player's coin
    /// balance rise during that time.
    /// </summary>
    private IEnumerator CorCoinCount(bool isWin)
    {
        btnContinue.interactable = false;
        maxCoin = isWin ? coinWin : coinLose;
        curCoin = 0;
        btnContinue.transform.Find("value").GetComponent<Text>().text = curCoin.ToString();
        while (maxCoin > 0)
        {
            maxCoin -= 1;
            curCoin += 1;
            // The balance is credited here, before Continue is pressed; the money effect only
            // shows it.
            ++(DataMgr.Ins.coin);
            btnContinue.transform.Find("value").GetComponent<Text>().text = curCoin.ToString();
            yield return new WaitForEndOfFrame();
        }
        btnContinue.interactable = true;
    }

    private IEnumerator CorDelayCmp()
    {
        yield return new WaitForSeconds(0.8f);
        System.Predicate<CarAttribute> pre = delegate(CarAttribute item)
        {
            return item.carUnlockType == CarUnlockType.Level && (item.isUnlock == false);
        };
        // On a win Refresh has already raised the level, so one is taken off to get the level just
        // played.
        int lastMapId = (bool)m_data ? Global.gPlayerData.iMapLevel - 1 : Global.gPlayerData.iMapLevel;
        if (lastMapId != 1)
        {
            var tempLst = DataMgr.Ins.carAttributes.FindAll(pre);
            tempLst.Sort(delegate(CarAttribute a, CarAttribute b)
            {
                // Sorts ascending by unlockCount so the nearest level-unlocked car is checked
                // first.
                return a.unlockCount - b.unlockCount;
            });

            for (int i = 0;i < tempLst.Count;i++)
            {
                CarAttribute item = tempLst[i];
                int curMapId = Global.gPlayerData.iMapLevel;
                // Cars whose level is already passed but still locked are skipped; if only such
                // cars remain, the last one leads to the special gift or home.
                if (item.unlockCount < curMapId - 1)
                {
                    if (i == tempLst.Count - 1)
                    {
                        if (GlobalData.CheckGameEndTimes())
                        {
                            PageMgr.ShowPage<UISpecialGift>();
                        }
                        else
                        {
                            OnHomePage();
                            AdsMgr.ins.RequestNativeInterstitialAd(null);
                        }
                    }
                    continue;
                }
                else if (item.unlockCount == curMapId - 1)
                {
                    item.isUnlock = true;
                }
                PageMgr.ShowPage<UIProgUnlock>();
                EventManager.Trigger(EventEnum.RefreshCarProgUnlockId, item.carId);
                // Progress is levels passed over levels needed, e.g. current level 4 and
                // unlockCount 5 give 3/5 = 0.6; an equal count unlocks the car and gives 1.0.
                EventManager.Trigger<float>(EventEnum.RefreshCarProgUnlockProg, (float)(curMapId - 1) / item.unlockCount);
                break;
            }
            // With no locked level-type cars left, the special gift or home follows, as when every
            // car is passed.
            if (tempLst.Count == 0)
            {
                if (GlobalData.CheckGameEndTimes())
                {
                    PageMgr.ShowPage<UISpecialGift>();
                }
                else
                {
                    OnHomePage();
                }
            }
            // This page is closed on every path after the next page has been chosen.
            PageMgr.ClosePage(this);
        }
        else
        {
            PageMgr.ClosePage(this);
            OnHomePage();
        }
    }

    private void OnMoneyEffectPlayCmp()
    {
        EventManager.Trigger(EventEnum.RefreshCoinText);
        LoadingMgr.Inst.StartCoroutine(CorDelayCmp());
    }

    /// <summary>
    /// Resets play, camera, map and car before showing the home page.
    /// </summary>
    private void OnHomePage()
    {
        // game state to stop
        GameInit.g_Init.IsPlay = false;
        // change camera view
        CameraMgr.g_Init.ChangeCameraPosAndRotation();
        // recreate map
        NewMapRoad.Inst().CreateMap(0);
        // reset car 
        CarMgr.GetInstance().ResetPosCar();

        PageMgr.ShowPage<UIHome>();
        UIHome.Ins.ShowGiftBoxPop(null);
        AdsMgr.ins.RequestNativeInterstitialAd(null);
    }

    #endregion
}
