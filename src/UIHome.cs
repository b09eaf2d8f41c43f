/*
 * Drives the home screen: shows the current car and its three attribute rows, sells attribute
 * upgrades for coins or a rewarded video, counts down the gift box, and sends buttons to other
 * pages. Awake binds widgets and subscribes the refresh handlers, and Refresh redraws everything
 * from DataMgr.Ins. Upgrade and reward handlers change DataMgr.Ins data and then fire events that
 * come back to RefreshCarAttribute, RefreshCarLevelText and RefreshCoinsText. The gift timer only
 * advances when OnUpdate is called from outside with frame time. Ins is a static handle that
 * UIProgUnlock uses to call ShowGiftBoxPop.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Purchasing;

/// <summary>
/// UI首页
/// </summary>
public class UIHome : UIPage
{
    /// <summary>
    /// Component on the CarRoot child that draws the selected car; ShowCarModel is called on
    /// refresh and again whenever ChangeCars sees a new model id.
    /// </summary>
    private UICar m_CarRoot;
    /// <summary>
    /// Assigned in Awake, so it stays null until the page has been created once.
    /// </summary>
    public static UIHome Ins;
    /// <summary>
    /// Coins granted per rewarded video; the same value is written into the btnFreeCoins label
    /// during registration.
    /// </summary>
    int freeCoinsValue = 1000;
    /// <summary>
    /// Gift countdown length in seconds, set to 300 in the constructor.
    /// </summary>
    float giftDefaultTime ;
    Text giftBoxTimeText;
    Text m_Level;
    Text m_Coin;
    Transform speedTransform;
    Transform forceTransform;
    Transform balanceTransform;
    Transform carLevel;
    Transform btnGiftBox;
    /// <summary>
    /// Seconds elapsed in the current gift cycle, from 0 up to giftDefaultTime.
    /// </summary>
    float giftTime;
    /// <summary>
    /// Car picked by the last OnRefreshGiftBoxStatus, sent again when the gift page opens.
    /// </summary>
    int giftBoxCarId;
    /// <summary>
    /// Attribute waiting for a free upgrade; the reward callback takes no arguments, so the type is
    /// kept here until it runs.
    /// </summary>
    CarAttributeType attributeType;

    public UIHome() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIHome";
        giftDefaultTime = 5 * 60;
    }
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        Ins = this;
        // Widgets must be bound before OnRefreshGiftBoxStatus, which reads btnGiftBox.
        RegisterCompents();
        RegisterEvents();
        OnRefreshGiftBoxStatus();
        AdsMgr.ins.RequestAds(AdsMgr.AdsType.ShowWaterFallFloatIconAd, 15);
    }
    /// <summary>
    /// Adds dt to the gift timer; once it reaches the limit the timer restarts at 0 and a new gift
    /// car is picked. Every call rewrites the label and broadcasts the share of time left.
    /// </summary>
    public void OnUpdate(float dt)
    {
        giftTime+=dt;
        if(giftTime>=giftDefaultTime)
        {
            giftTime=0;
            OnRefreshGiftBoxStatus();
        }
        // Remaining time as mm:ss; e.g. giftTime 75.5 leaves 224.5 s, so (int)(224.5 / 60) gives 3
        // minutes and (int)224.5 % 60 gives 44 seconds, shown as "03:44".
        giftBoxTimeText.text = ((int)((giftDefaultTime - giftTime) / 60)).ToString("D2") + ":" + ((int)(giftDefaultTime - giftTime) % 60).ToString("D2");
        // Fraction still remaining: 1 at the start of a cycle, close to 0 at its end.
        EventManager.Trigger<float>(EventEnum.RefreshGiftBoxCarTime,1-(giftTime/giftDefaultTime));
    }

    // 注册组件
    void RegisterCompents()
    {
        // CarRoot is found as a Transform, and the UICar component is read from it.
        m_CarRoot = RegistCompent<Transform>("CarRoot").GetComponent<UICar>();
        m_Level = RegistCompent<Text>("level");
        m_Coin = RegistCompent<Text>("coinTop/value");
        btnGiftBox = RegistCompent<Transform>("btnGiftBox");
        giftBoxTimeText = RegistCompent<Text>("btnGiftBox/time");

        RegistBtnAndClick("btnGameStart", OnGameStart);
        RegistBtnAndClick("btnFreeCoins", GetFreeCoinsByVideo);
        RegistCompent<Text>("btnFreeCoins/value").text = freeCoinsValue.ToString();
        RegistBtnAndClick("coinTop", ShowNoCoinsPop);
        RegistBtnAndClick("setting", ShowSettingPop);
        RegistBtnAndClick("btnGarage", ShowGaragePop);
        RegistBtnAndClick("btnChangeCar", ShowGaragePop);
        RegistBtnAndClick("btnGiftBox",ShowGiftBoxPop);
        speedTransform = RegistCompent<Transform>("layout/speed");
        forceTransform = RegistCompent<Transform>("layout/force");
        balanceTransform = RegistCompent<Transform>("layout/balance");
        carLevel = RegistCompent<Transform>("levelRoot");
        // Each attribute row wires a paid and a free button; the anonymous handlers ignore the
        // button message and pass the row's attribute type.
        RegistBtnAndClick("layout/speed/btnUpgrade", delegate (string msg) { OnClickUpgradeButton(CarAttributeType.Speed); });
        RegistBtnAndClick("layout/speed/btnUpgradeFree", delegate (string msg) { OnClickUpgradFreeButton(CarAttributeType.Speed); });
        RegistBtnAndClick("layout/force/btnUpgrade", delegate (string msg) { OnClickUpgradeButton(CarAttributeType.Force); });
        RegistBtnAndClick("layout/force/btnUpgradeFree", delegate (string msg) { OnClickUpgradFreeButton(CarAttributeType.Force); });
        RegistBtnAndClick("layout/balance/btnUpgrade", delegate (string msg) { OnClickUpgradeButton(CarAttributeType.Balance); });
        RegistBtnAndClick("layout/balance/btnUpgradeFree", delegate (string msg) { OnClickUpgradFreeButton(CarAttributeType.Balance); });

        RegistBtnAndClick("private",delegate(string str){PageMgr.ShowPage<UIPrivate>();});
        RegistBtnAndClick("age",delegate(string str){PageMgr.ShowPage<UIAge>();});
    }

    //注册事件
    void RegisterEvents()
    {
        // The handlers are reached through EventManager, so upgrades here and coin grants on other
        // pages both redraw this screen by triggering these events.
        EventManager.Add(EventEnum.RefreshLevelText, RefreshLevelText);
        EventManager.Add(EventEnum.RefreshCoinText, RefreshCoinsText);
        EventManager.Add<bool>(EventEnum.RefreshCarLevelText,RefreshCarLevelText);
        EventManager.Add<CarAttributeType>(EventEnum.RefreshCarAttribute, RefreshCarAttribute);
    }

    // 打开界面前刷新
    public override void Refresh()
    {
        base.Refresh();
        // The three attribute calls below also pass through ChangeCars, which swaps the model only
        // if its id changed.
        m_CarRoot.ShowCarModel();
        RefreshLevelText();
        RefreshCoinsText();
        RefreshCarLevelText(false);
        RefreshCarAttribute(CarAttributeType.Speed);
        RefreshCarAttribute(CarAttributeType.Force);
        RefreshCarAttribute(CarAttributeType.Balance);
    }

    // 点击升级
    void OnClickUpgradeButton(CarAttributeType type)
    {
        // The next level costs level * 50 + 60, so level 0 costs 60 and level 2 costs 160. When
        // coins fall short nothing is bought, but the level check and the redraw events below
        // still run.
        CarAttribute carAttribute = DataMgr.Ins.GetCarAttribute();
        int baseCost = 60;
        int costPerLevel = 50;
        if (type == CarAttributeType.Speed)
        {
            int n = carAttribute.speedLevel * costPerLevel + baseCost;
            if (DataMgr.Ins.coin >= n)
            {
                DataMgr.Ins.coin -= n;
                carAttribute.speedLevel += 1;
            }
        }
        else if (type == CarAttributeType.Force)
        {
            int n = carAttribute.forceLevel * costPerLevel + baseCost;
            if (DataMgr.Ins.coin >= n)
            {
                DataMgr.Ins.coin -= n;
                carAttribute.forceLevel += 1;
            }
        }
        else if (type == CarAttributeType.Balance)
        {
            int n = carAttribute.balanceLevel * costPerLevel + baseCost;
            if (DataMgr.Ins.coin >= n)
            {
                DataMgr.Ins.coin -= n;
                carAttribute.balanceLevel += 1;
            }
        }

        // When the three attribute levels add up to 18 (e.g. 6 + 6 + 6), the car level rises. Up
        // to car level 3 the attribute levels restart at 0. Past that, upgradeCount grows, and on
        // every third count (3, 6, ...) the attribute just raised is stored in videoType, which
        // RefreshCarAttribute uses to force the free button.
        if (carAttribute.speedLevel + carAttribute.forceLevel + carAttribute.balanceLevel >= 18)
        {
            carAttribute.level += 1;
            PlayCarLevelUpEffect();
            if (carAttribute.level <= 3)
            {
                carAttribute.speedLevel = 0;
                carAttribute.forceLevel = 0;
                carAttribute.balanceLevel = 0;
            }
            else
            {
                carAttribute.upgradeCount += 1;
                if (carAttribute.upgradeCount != 0 && carAttribute.upgradeCount % 3 == 0)
                {
                    carAttribute.videoType = type;
                } 
            }
            // false sets the level bar at once; true animates it through CorLevelProg, which only
            // moves the fill upward.
            EventManager.Trigger<bool>(EventEnum.RefreshCarLevelText, false);
        }
        else
        {
            EventManager.Trigger<bool>(EventEnum.RefreshCarLevelText,true);
        }
        // All three rows are redrawn, not just the one that changed, because the coin balance
        // decides which button each row shows.
        EventManager.Trigger<CarAttributeType>(EventEnum.RefreshCarAttribute, CarAttributeType.Speed);
        EventManager.Trigger<CarAttributeType>(EventEnum.RefreshCarAttribute, CarAttributeType.Force);
        EventManager.Trigger<CarAttributeType>(EventEnum.RefreshCarAttribute, CarAttributeType.Balance);
        EventManager.Trigger(EventEnum.RefreshCoinText);    
    }
    // 点击免费升级回调
    void OnClickUpgradFreeButtonCallBack()
    {
        // Uses the type stored by OnClickUpgradFreeButton; if another free click came before the
        // reward, the later type is used. The level-up rules match OnClickUpgradeButton, but no
        // coins are spent and the coin text is not refreshed.
        CarAttributeType type = attributeType;
        CarAttribute carAttribute = DataMgr.Ins.GetCarAttribute();
        if (type == CarAttributeType.Speed)
        {
            carAttribute.speedLevel += 1;
        }
        else if (type == CarAttributeType.Force)
        {
            carAttribute.forceLevel += 1;
        }
        else if (type == CarAttributeType.Balance)
        {
            carAttribute.balanceLevel += 1;
        }

        if (carAttribute.speedLevel + carAttribute.forceLevel + carAttribute.balanceLevel >= 18)
        {
            carAttribute.level += 1;
            PlayCarLevelUpEffect();
            if (carAttribute.level <= 3)
            {
                carAttribute.speedLevel = 0;
                carAttribute.forceLevel = 0;
                carAttribute.balanceLevel = 0;
                
            }
            else
            {
                carAttribute.upgradeCount += 1;
                if (carAttribute.upgradeCount != 0 && carAttribute.upgradeCount % 3 == 0)
                {
                    carAttribute.videoType = type;
                } 
            }
            EventManager.Trigger<bool>(EventEnum.RefreshCarLevelText, false);
        }
        else
        {
            EventManager.Trigger<bool>(EventEnum.RefreshCarLevelText,true);
        }
        EventManager.Trigger<CarAttributeType>(EventEnum.RefreshCarAttribute, CarAttributeType.Speed);
        EventManager.Trigger<CarAttributeType>(EventEnum.RefreshCarAttribute, CarAttributeType.Force);
        EventManager.Trigger<CarAttributeType>(EventEnum.RefreshCarAttribute, CarAttributeType.Balance);
    }
    // 点击免费升级
    void OnClickUpgradFreeButton(CarAttributeType type)
    {
        attributeType = type;
        // The upgrade happens only inside the callback passed to the rewarded video request.
        AdsMgr.ins.RequestRewardVideoAd(() => OnClickUpgradFreeButtonCallBack());
    }

    /// <summary>
    /// 刷新车辆等级文本
    /// </summary>
    void RefreshCarLevelText(bool isTween)
    {
        // Shows the car level as text; the bar either jumps to levelProg or is animated toward it.
        carLevel.Find("levelRoot/Text").GetComponent<Text>().text
                = DataMgr.Ins.GetCarAttribute().level.ToString();

        if (isTween)
        {
            LoadingMgr.Inst.StartCoroutine(CorLevelProg());
        }
        else
        {
            carLevel.Find("prog").GetComponent<Image>().fillAmount
                = DataMgr.Ins.GetCarAttribute().levelProg;
        }
    }

    /// <summary>
    /// Raises the fill by 0.01 per frame until it reaches levelProg; e.g. going from 0.2 to 0.5
    /// takes 30 frames. If the target is at or below the current fill, the loop never runs and the
    /// bar stays as it was. The last step may pass the target by up to 0.01.
    /// </summary>
    System.Collections.IEnumerator CorLevelProg()
    {
        Image image = carLevel.Find("prog").GetComponent<Image>();
        float speed = 0.01f;
        float last = image.fillAmount;
        float cur = DataMgr.Ins.GetCarAttribute().levelProg;
        while (last < cur)
        {
            last += speed;
            carLevel.Find("prog").GetComponent<Image>().fillAmount = last;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 刷新车辆属性
    /// </summary>
    void RefreshCarAttribute(CarAttributeType type)
    {
        // Every call passes through ChangeCars, so redrawing any row may swap the displayed car
        // model.
        CarAttribute carAttribute = DataMgr.Ins.GetCarAttribute();
        ChangeCars(carAttribute.GetCarModelId());
        int baseCost = 60;
        int costPerLevel = 50;
        if (type == CarAttributeType.Speed)
        {
            int level = carAttribute.speedLevel;
            Transform trans = speedTransform.Find("level");
            // Pips up to the attribute level are lit; e.g. level 2 lights children 0 and 1. At car
            // level 4, all pips are lit.
            for (int i = 0; i < trans.childCount; i++)
            {
                trans.GetChild(i).gameObject.SetActive((i <= level - 1) || (carAttribute.level == 4));
            }
            // The price label uses the same formula that OnClickUpgradeButton charges.
            int n = carAttribute.speedLevel * costPerLevel + baseCost;
            speedTransform.Find("btnUpgrade/value").GetComponent<Text>().text = n.ToString();
            // Below 6, and below car level 3, the paid button shows if coins cover n, otherwise
            // the free one. At car level 3, when upgradeCount is a nonzero multiple of 3 and this
            // row is videoType, only the free button shows. Above car level 3, both buttons are
            // hidden.
            if (carAttribute.speedLevel < 6)
            {
                speedTransform.Find("btnUpgradeMax").gameObject.SetActive(false);
                if (carAttribute.level < 3)
                {
                    speedTransform.Find("btnUpgrade").gameObject.SetActive((DataMgr.Ins.coin >= n));
                    speedTransform.Find("btnUpgradeFree").gameObject.SetActive((DataMgr.Ins.coin < n));
                }
                else if(carAttribute.level == 3){
                    if(carAttribute.upgradeCount != 0 && carAttribute.upgradeCount % 3 == 0){
                        if(carAttribute.videoType == type){
                            speedTransform.Find("btnUpgradeFree").gameObject.SetActive(true);
                            speedTransform.Find("btnUpgrade").gameObject.SetActive(false);
                        }else {
                            speedTransform.Find("btnUpgrade").gameObject.SetActive((DataMgr.Ins.coin >= n));
                            speedTransform.Find("btnUpgradeFree").gameObject.SetActive((DataMgr.Ins.coin < n));
                        }
                    }else{
                        speedTransform.Find("btnUpgrade").gameObject.SetActive((DataMgr.Ins.coin >= n));
                        speedTransform.Find("btnUpgradeFree").gameObject.SetActive((DataMgr.Ins.coin < n));
                    }
                }else{
                    speedTransform.Find("btnUpgradeFree").gameObject.SetActive(false);
                    speedTransform.Find("btnUpgrade").gameObject.SetActive(false);
                }
            }
            else
            {
                // At 6 the row is capped: both buttons are hidden and the max marker is shown.
                speedTransform.Find("btnUpgrade").gameObject.SetActive(false);
                speedTransform.Find("btnUpgradeFree").gameObject.SetActive(false);
                speedTransform.Find("btnUpgradeMax").gameObject.SetActive(true);
            }
        }
        else if (type == CarAttributeType.Force)
        {
            // The force and balance rows follow the speed rules, except that above car level 3
            // they leave both buttons as they were.
            int level = carAttribute.forceLevel;
            Transform trans = forceTransform.Find("level");
            for (int i = 0; i < trans.childCount; i++)
            {
                trans.GetChild(i).gameObject.SetActive((i <= level - 1) || (carAttribute.level == 4));
            }
            int n = carAttribute.forceLevel * costPerLevel + baseCost;
            forceTransform.Find("btnUpgrade/value").GetComponent<Text>().text = n.ToString();
            if (carAttribute.forceLevel < 6)
            {
                forceTransform.Find("btnUpgradeMax").gameObject.SetActive(false);
                if (carAttribute.level < 3)
                {
                    forceTransform.Find("btnUpgrade").gameObject.SetActive((DataMgr.Ins.coin >= n));
                    forceTransform.Find("btnUpgradeFree").gameObject.SetActive((DataMgr.Ins.coin < n));
                }
                else if(carAttribute.level == 3){
                    if(carAttribute.upgradeCount != 0 && carAttribute.upgradeCount % 3 == 0){
                        if(carAttribute.videoType == type){
                            forceTransform.Find("btnUpgradeFree").gameObject.SetActive(true);
                            forceTransform.Find("btnUpgrade").gameObject.SetActive(false);
                        }else {
                            forceTransform.Find("btnUpgrade").gameObject.SetActive((DataMgr.Ins.coin >= n));
                            forceTransform.Find("btnUpgradeFree").gameObject.SetActive((DataMgr.Ins.coin < n));
                        }
                    }else{
                        forceTransform.Find("btnUpgrade").gameObject.SetActive((DataMgr.Ins.coin >= n));
                        forceTransform.Find("btnUpgradeFree").gameObject.SetActive((DataMgr.Ins.coin < n));
                    }
                }
            }
            else
            {
                forceTransform.Find("btnUpgradeFree").gameObject.SetActive(false);
                forceTransform.Find("btnUpgrade").gameObject.SetActive(false);
                forceTransform.Find("btnUpgradeMax").gameObject.SetActive(true);
            }
        }
        else if (type == CarAttributeType.Balance)
        {
            int level = carAttribute.balanceLevel;
            Transform trans = balanceTransform.Find("level");
            for (int i = 0; i < trans.childCount; i++)
            {
                trans.GetChild(i).gameObject.SetActive((i <= level - 1) || (carAttribute.level == 4));
            }
            int n = carAttribute.balanceLevel * costPerLevel + baseCost;
            balanceTransform.Find("btnUpgrade/value").GetComponent<Text>().text = n.ToString();
            if (carAttribute.balanceLevel < 6)
            {
                balanceTransform.Find("btnUpgradeMax").gameObject.SetActive(false);
                if (carAttribute.level < 3)
                {
                    balanceTransform.Find("btnUpgrade").gameObject.SetActive((DataMgr.Ins.coin >= n));
                    balanceTransform.Find("btnUpgradeFree").gameObject.SetActive((DataMgr.Ins.coin < n));
                }
                else if(carAttribute.level == 3){
                    if(carAttribute.upgradeCount != 0 && carAttribute.upgradeCount % 3 == 0){
                        if(carAttribute.videoType == type){
                            balanceTransform.Find("btnUpgradeFree").gameObject.SetActive(true);
                            balanceTransform.Find("btnUpgrade").gameObject.SetActive(false);
                        }else {
                            balanceTransform.Find("btnUpgrade").gameObject.SetActive((DataMgr.Ins.coin >= n));
                            balanceTransform.Find("btnUpgradeFree").gameObject.SetActive((DataMgr.Ins.coin < n));
                        }
                    }else{
                        balanceTransform.Find("btnUpgrade").gameObject.SetActive((DataMgr.Ins.coin >= n));
                        balanceTransform.Find("btnUpgradeFree").gameObject.SetActive((DataMgr.Ins.coin < n));
                    }
                }
            }
            else
            {
                balanceTransform.Find("btnUpgradeFree").gameObject.SetActive(false);
                balanceTransform.Find("btnUpgrade").gameObject.SetActive(false);
                balanceTransform.Find("btnUpgradeMax").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 刷新关卡文字
    /// </summary>
    void RefreshLevelText()
    {
        // Shows the map level from Global.gPlayerData between two literal words.
        m_Level.text = string.Format("{0} {1} {2}", "第", Global.gPlayerData.iMapLevel, "关");
    }

    /// <summary>
    /// 刷新金币文字
    /// </summary>
    void RefreshCoinsText()
    {
        m_Coin.text = string.Format("{0}", DataMgr.Ins.coin);
    }

    void ChangeCars(int id)
    {
        // Skipping an unchanged id keeps repeated refreshes from rebuilding the car. Otherwise
        // CarMgr creates a new car and the model view is redrawn.
        if (DataMgr.Ins.lastCarModelId == id) return;
        DataMgr.Ins.lastCarModelId = id;
        CarMgr.GetInstance().CreateCar();
        m_CarRoot.ShowCarModel();
    }

    /// <summary>
    /// 点击开始游戏
    /// </summary>
    void OnGameStart(string obj)
    {
        // With two or more locked cars, the trial page opens instead of starting a run.
        List<CarAttribute> locked = DataMgr.Ins.carAttributes.FindAll(item => item.isUnlock == false);
        if (locked.Count >= 2)
        {
            PageMgr.ShowPage<UITrial>();
        }
        else
        {
            // Test mode starts the car at once. Otherwise, if a second guide step exists, the
            // fight guide opens; if not, fog takes the map's sky color and the countdown opens.
            CameraMgr.g_Init.ChangeRunPos();

            if (GameInit.g_Init.isTest)
            {
                GameInit.g_Init.IsPlay = true;
                CarMgr.GetInstance().PlayerCar.StartPlay();
            }
            else
            {
                if(GuideMgr.Second != null)
                {
                    if(UIGuide.instance != null)
                    {
                        UIGuide.instance.SetPosition(false);
                    }
                    Global.gPlayerData.iGuideId = GuideEnum.Guide02;
                    PageMgr.ShowPage<UIGuideFight>();
                }
                else{
                    // 开启雾效
                    FogMgr.GetInstance().OpenFog(NewMapRoad.Inst().skyColor());
                    PageMgr.ShowPage<UICountDown>();                    
                }
            }
            // Both start paths close this page and request an interstitial with no callback.
            PageMgr.ClosePage<UIHome>();
            AdsMgr.ins.RequestNativeInterstitialAd(null);
        }
    }

    public void OnRefreshGiftBoxStatus()
    {
        // Only locked cars with the Gift unlock type qualify; when there are none, the gift button
        // is hidden.
        List<CarAttribute> locked = DataMgr.Ins.carAttributes.FindAll(item => (item.isUnlock == false&&item.carUnlockType==CarUnlockType.Gift));
        bool active = locked.Count>0;
        btnGiftBox.gameObject.SetActive(active);
        if(active)
        {
            // Random.Range with ints excludes the upper bound, so index stays within 0..Count-1.
            int index=Random.Range(0,locked.Count);
            Sprite spr=DataMgr.Ins.GetCarAttribute(locked[index].carId).GetCarModelDefaultSprite();
            btnGiftBox.Find("car").GetComponent<Image>().sprite=spr;
            giftBoxCarId=locked[index].carId;
            EventManager.Trigger<int>(EventEnum.RefreshGiftBoxCar,giftBoxCarId);
        }
    }
    public void ShowGiftBoxPop(string str)
    {
        // Random.Range(0, 2) yields 0 or 1, so about half of the calls return without opening the
        // gift page.
        int ranValue=Random.Range(0,2);
        if(ranValue<1)
        {
            return;
        }
        PageMgr.ShowPage<UIGift>();
        EventManager.Trigger<int>(EventEnum.RefreshGiftBoxCar,giftBoxCarId);
        EventManager.Trigger<float>(EventEnum.RefreshGiftBoxCarTime,1-(giftTime/giftDefaultTime));
    }

    void GetFreeCoinsByVideo(string str)
    {
        AdsMgr.ins.RequestRewardVideoAd(() => GetFreeCoinsByVideoCallback());
    }

    void GetFreeCoinsByVideoCallback()
    {
        // Coins are added only when the rewarded video callback runs. The rows are then redrawn so
        // that free buttons turn into paid ones where the new balance covers the cost.
        DataMgr.Ins.coin += freeCoinsValue;
        EventManager.Trigger(EventEnum.RefreshCoinText);
        //更新免费升级按钮的状态
        EventManager.Trigger<CarAttributeType>(EventEnum.RefreshCarAttribute, CarAttributeType.Speed);
        EventManager.Trigger<CarAttributeType>(EventEnum.RefreshCarAttribute, CarAttributeType.Force);
        EventManager.Trigger<CarAttributeType>(EventEnum.RefreshCarAttribute, CarAttributeType.Balance);
    }

    void ShowNoCoinsPop(string str)
    {
        PageMgr.ShowPage<UINoCoins>();
    }

    void ShowSettingPop(string str)
    {
        PageMgr.ShowPage<UISetting>();
    }
    void ShowGaragePop(string str)
    {
        // Home closes before the garage opens.
        CloseThisPage();
        PageMgr.ShowPage<UIGarage>(false);
    }
    
    void CloseThisPage()
    {
        PageMgr.ClosePage(this);
    }
    void PlayCarLevelUpEffect()
    {
        // Needs a carLevelUpEffect child: it is shown, every particle system under it is played,
        // and it is hidden again 0.5 s later.
        Transform root = this.transform.Find("carLevelUpEffect");
        root.gameObject.SetActive(true);
        ParticleSystem[] pss = root.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < pss.Length; i++)
        {
            pss[i].Play();
        }
        LoadingMgr.Inst.StartCoroutine(OnEffectPlayOver(() =>
        {
            root.gameObject.SetActive(false);
        }, 0.5f));
    }

   
    /// <summary>
    /// Waits the given seconds, then runs cb if one was passed.
    /// </summary>
    System.Collections.IEnumerator OnEffectPlayOver(System.Action cb, float time)
    {
        yield return new WaitForSeconds(time);
        if (cb != null)
            cb();
    }

}
