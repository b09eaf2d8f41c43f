/*
 * Pop-up for a car's unlock progress. Events set the car sprite and animate a percentage, ads are
 * requested while it is open, and Continue leads either to the special gift page or back home. The
 * progress event starts a coroutine that counts up one percent per frame.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIProgUnlock : UIPage
{
    public static UIProgUnlock Ins;
    Text prog;

    public UIProgUnlock() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIProgUnlock";
    }
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        Ins = this;
        RegisterCompents();
        RegisterEvents();
    }

    /// <summary>
    /// Runs cb after 0.3 s if one was passed.
    /// </summary>
    System.Collections.IEnumerator CorDelay(System.Action cb)
    {
        yield return new WaitForSeconds(0.3f);
        if (cb != null)
            cb();
    }

    /// <summary>
    /// After 0.3 s an interstitial is requested, and the patch ad is shown once it completes while
    /// the page is still open. Hide closes the patch ad with the same parameter.
    /// </summary>
    public override void Active()
    {
        base.Active();
        LoadingMgr.Inst.StartCoroutine(CorDelay(() => {AdsMgr.ins.RequestNativeInterstitialAd(() => {if (isActive) AdsMgr.ins.RequestAds(AdsMgr.AdsType.ShowWaterFallPatch,AdsMgr.ins.m_PatchAdParam);});}));
    }

    public override void Hide()
    {
        base.Hide();
        AdsMgr.ins.RequestAds(AdsMgr.AdsType.CloseWaterFallPatch,AdsMgr.ins.m_PatchAdParam);
    }

    // 注册组件
    void RegisterCompents()
    {
        RegistBtnAndClick("btnContinue", OnClickContinue);
        RegistCompent<Text>("prog");
    }

    //注册事件
    void RegisterEvents()
    {
        EventManager.Add<int>(EventEnum.RefreshCarProgUnlockId,OnRefreshCar);
        EventManager.Add<float>(EventEnum.RefreshCarProgUnlockProg,OnRefreshProg);
    }

    // 打开界面前刷新
    public override void Refresh()
    {
        base.Refresh();
    }

    void OnRefreshCar(int id)
    {
        Sprite spr=DataMgr.Ins.GetCarAttribute(id).GetCarModelDefaultSprite();
        transform.Find("car").GetComponent<Image>().sprite=spr;
        // The same sprite goes on both the car image and the carBlock overlay that CorRefreshProg
        // drains.
        transform.Find("carBlock").GetComponent<Image>().sprite=spr;
    }

    void OnRefreshProg(float prog)
    {
        LoadingMgr.Inst.StartCoroutine(CorRefreshProg(prog));
    }

    /// <summary>
    /// Counts from 1 up to prog * 100 (truncated), one step per frame; e.g. prog 0.37 ends at "37%"
    /// with the carBlock fill at 0.63. A prog of 0 or less leaves the text and fill untouched.
    /// </summary>
    System.Collections.IEnumerator CorRefreshProg(float prog)
    {
        int cur=0;
        int max=(int)(prog*100);
        while(cur<max)
        {
            cur+=1;
            string str=cur.ToString(cur<10?"D1":"D2");
            transform.Find("prog").GetComponent<Text>().text=str+"%";
            transform.Find("carBlock").GetComponent<Image>().fillAmount=1-((float)cur/100);
            yield return new WaitForEndOfFrame();
        }
    }
    void OnClickContinue(string str)
    {
        PageMgr.ClosePage(this);
        // If GlobalData.CheckGameEndTimes returns true, the special gift page opens; otherwise the
        // home screen is restored.
        if (GlobalData.CheckGameEndTimes())
        {
            PageMgr.ShowPage<UISpecialGift>();
        }
        else
        {
            OnHomePage();
        }
    }

    void OnHomePage()
    {
        // Stops play and resets camera, map 0 and car position before showing home.
        GameInit.g_Init.IsPlay = false;
        CameraMgr.g_Init.ChangeCameraPosAndRotation();
        NewMapRoad.Inst().CreateMap(0);
        CarMgr.GetInstance().ResetPosCar();
        PageMgr.ShowPage<UIHome>();

        // UIHome.Ins is set in UIHome.Awake and must be non-null here; ShowGiftBoxPop opens the
        // gift page only about half the time.
        UIHome.Ins.ShowGiftBoxPop(null);
    }
    
    
}
