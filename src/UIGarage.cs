/*
 * Garage page that lists twelve car slots, shows a spinning preview through UICar and handles taps
 * on slots. A locked slot shows the badge for its unlock type; a tap pays coins, plays a reward
 * video or shows a tip. A tap on an unlocked slot selects it and rebuilds the car only when its
 * model id changes. Refresh events from other pages redraw the coin text and slot list.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGarage : UIPage
{
    #region Attr
    private UICar m_CarRoot;
    /// <summary>
    /// Holds the car id across the asynchronous reward video; -1 until a video unlock is requested.
    /// </summary>
    private int unlockId = -1;
    private Transform content;
    public static UIGarage Ins = null;
    #endregion

    #region default
    public UIGarage() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIGarage";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        Ins = this;
        RegisterCompents();
        RegisterEvents();
    }
    #endregion

    #region private

    private void RegisterCompents()
    {
        m_CarRoot = RegistCompent<Transform>("CarRoot").GetComponent<UICar>();

        RegistBtnAndClick("btnBack", OnClickBack);
        RegistBtnAndClick("coin", OnClickShowNoCoinsPop);

        content = RegistCompent<Transform>("CarLayoutView/Viewport/Content");
        // Slots are renamed Item1, Item2 and so on, and OnClickCarItem reads the number back out
        // of that name.
        for (int i = 0, max = content.childCount;i < max;i++)
        {
            content.GetChild(i).name = "Item" + (i + 1).ToString();
            string itemId = content.GetChild(i).name;
            RegistBtnAndClick("CarLayoutView/Viewport/Content/" + itemId, OnClickCarItem);
        }
    }

    private void RegisterEvents()
    {
        EventManager.Add(EventEnum.RefreshCoinText, RefreshCoinsText);
        EventManager.Add(EventEnum.RefreshCarGarageContent, RefreshContent);
    }

    public override void Refresh()
    {
        base.Refresh();
        RefreshCoinsText();
        RefreshContent();
        m_CarRoot.ShowCarModel();
    }

    private void RefreshCoinsText()
    {
        transform.Find("coin/value").GetComponent<Text>().text = string.Format("{0}", DataMgr.Ins.coin);
    }

    private void ChangeCars(int id)
    {
        // An unchanged model id skips the rebuild, although the caller has already changed
        // curCarId.
        if (DataMgr.Ins.lastCarModelId == id)
        {
            return;
        }
        DataMgr.Ins.lastCarModelId = id;
        CarMgr.GetInstance().CreateCar();
        m_CarRoot.ShowCarModel();
    }

    private void OnClickBack(string str)
    {
        PageMgr.ClosePage(this);
        PageMgr.ShowPage<UIHome>();
        AdsMgr.ins.RequestNativeInterstitialAd(null);
    }

    private void OnClickShowNoCoinsPop(string str)
    {
        PageMgr.ShowPage<UINoCoins>();
    }

    private void RefreshContent()
    {
        // The count is fixed at 12, so Content must have at least 12 children, with car id n in
        // child n-1.
        int maxCar = 12;
        for (int i = 0;i < maxCar;i++)
        {
            RefreshContentItem(i + 1);
        }
    }

    private void RefreshContentItem(int id)
    {
        var carAttribute = DataMgr.Ins.GetCarAttribute(id);
        Transform itemRoot = content.GetChild(id - 1);
        itemRoot.Find("car").GetComponent<Image>().sprite = carAttribute.GetSpriteByLevel();
        // Locked slots show only the badge matching their unlock type, with the coin cost or level
        // number as text.
        if (carAttribute.isUnlock == false)
        {
            itemRoot.Find("coinUnlock").gameObject.SetActive(carAttribute.carUnlockType == CarUnlockType.Coin);
            itemRoot.Find("videoUnlock").gameObject.SetActive(carAttribute.carUnlockType == CarUnlockType.Video);
            itemRoot.Find("giftUnlock").gameObject.SetActive(carAttribute.carUnlockType == CarUnlockType.Gift);
            itemRoot.Find("levelUnlock").gameObject.SetActive(carAttribute.carUnlockType == CarUnlockType.Level);
            if (carAttribute.carUnlockType == CarUnlockType.Coin)
            {
                itemRoot.Find("coinUnlock/textValue").GetComponent<Text>().text = carAttribute.unlockCount.ToString();
            }
            else if (carAttribute.carUnlockType == CarUnlockType.Level)
            {
                itemRoot.Find("levelUnlock/textValue").GetComponent<Text>().text = string.Format("通过关卡{0}解锁", carAttribute.unlockCount.ToString());
            }
            itemRoot.Find("lock").gameObject.SetActive(true);
            itemRoot.Find("select").gameObject.SetActive(false);
        }
        else
        {
            itemRoot.Find("coinUnlock").gameObject.SetActive(false);
            itemRoot.Find("videoUnlock").gameObject.SetActive(false);
            itemRoot.Find("giftUnlock").gameObject.SetActive(false);
            itemRoot.Find("levelUnlock").gameObject.SetActive(false);
            itemRoot.Find("lock").gameObject.SetActive(false);
            // Among unlocked slots, only the current car shows the selection mark.
            itemRoot.Find("select").gameObject.SetActive(DataMgr.Ins.curCarId == id);
        }
    }

    private void OnClickCarItem(string str)
    {
        // Takes the digits after the four-character "Item" prefix, e.g. "Item12" gives 12.
        int id = int.Parse(str.Substring(4, str.Length - 4));
        CarAttribute carAttribute = DataMgr.Ins.GetCarAttribute(id);
        Transform itemRoot = content.GetChild(id - 1);
        if (carAttribute.isUnlock == false)
        {
            if (carAttribute.carUnlockType == CarUnlockType.Coin)
            {
                if (DataMgr.Ins.coin >= carAttribute.unlockCount)
                {
                    // The cost is taken only after the balance check, so coins never go below zero
                    // here.
                    DataMgr.Ins.coin -= carAttribute.unlockCount;
                    carAttribute.isUnlock = true;
                    EventManager.Trigger(EventEnum.RefreshCoinText);
                    EventManager.Trigger(EventEnum.RefreshCarGarageContent);
                    // As elsewhere, the new-car page is shown before the event naming the car is
                    // fired.
                    PageMgr.ShowPage<UINewNewCar>();
                    EventManager.Trigger<int>(EventEnum.RefreshNewNewCar, carAttribute.carId);
                }
                else
                {
                    PageMgr.ShowPage<UINoCoins>();
                    PageMgr.ShowPage<UITips>("金币不足!");
                }
            }
            else if (carAttribute.carUnlockType == CarUnlockType.Video)
            {
                UnlockByVideo(carAttribute.carId);
            }
            else if (carAttribute.carUnlockType == CarUnlockType.Level)
            {
                PageMgr.ShowPage<UITips>(string.Format("通过关卡{0}解锁 !", carAttribute.unlockCount.ToString()));
            }
            else if (carAttribute.carUnlockType == CarUnlockType.Gift)
            {
                PageMgr.ShowPage<UITips>("通过特殊礼包获取");
            }
        }
        else
        {
            // Selects the car, rebuilds it if its model differs, then redraws the slot marks.
            DataMgr.Ins.curCarId = id;
            ChangeCars(carAttribute.GetCarModelId());
            EventManager.Trigger(EventEnum.RefreshCarGarageContent);
        }
    }

    private void UnlockByVideo(int id)
    {
        // A second video unlock before the reward arrives overwrites this id, so the callback
        // unlocks the latest car.
        unlockId = id;
        AdsMgr.ins.RequestRewardVideoAd(() => 
        {
            UnlockByVideoCallBack();
        });
    }

    private void UnlockByVideoCallBack()
    {
        int currentUnlockId = unlockId;
        var carAttribute = DataMgr.Ins.GetCarAttribute(currentUnlockId);
        // The video unlock only unlocks the car; it does not select it.
        carAttribute.isUnlock = true;
        EventManager.Trigger(EventEnum.RefreshCarGarageContent);
        PageMgr.ShowPage<UINewNewCar>();
        EventManager.Trigger<int>(EventEnum.RefreshNewNewCar, currentUnlockId);
    }

    #endregion
}
