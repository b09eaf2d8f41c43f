/*
 * Bridges the game to an Android ad and platform layer through the running Unity player activity,
 * with one persistent instance reachable through the static ins field. Start fetches the activity
 * and its channel string, then registers ad units; after that RequestAds maps each AdsType to a
 * Java method name called on the activity, passing an integer param that identifies the ad slot.
 * Callers that need a result store an Action in a dictionary keyed by that param, and the callback
 * methods parse a JSON payload, read the same param and run the stored action. Update drives a
 * timed banner re-show and a timed native interstitial request. With isEditor set, most Java calls
 * are skipped and the reward and interstitial requests run their callbacks at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class AdsMgr : MonoBehaviour {
   
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, so this refers to the first
    /// surviving instance.
    /// </summary>
    public static AdsMgr ins = null;

    /// <summary>
    /// Both are filled only by Initialization, which Start runs only when isEditor is false;
    /// members that call ao without their own isEditor check need that to have happened.
    /// </summary>
    private AndroidJavaClass ac;
    private AndroidJavaObject ao;

    /// <summary>
    /// Seconds since the banner was last shown or paused; both OnUpdateBannerPaused branches reset
    /// it to zero.
    /// </summary>
    float bannerRefreshCurTime = 0;
    /// <summary>
    /// Seconds since the last timed native interstitial request in Update.
    /// </summary>
    float InterstitialAdRefreshCurTime = 0;

    [SerializeField, Header("是否全局响应安卓Esc返回按键")]
    private bool isUpdateToQuit;
    [SerializeField, Header("是否调用渠道方的退出")]
    private bool isQuitByPlatform;
    [SerializeField, Header("是否为编辑器环境")]
    private bool isEditor = true;
    [SerializeField, Header("当前使用的banner广告是否是原生广告")]
    private bool isNativeBanner;
    /// <summary>
    /// Read from the Java side during Initialization; in the editor it stays empty.
    /// </summary>
    private string channel = string.Empty;


    /// <summary>
    /// Last banner slot passed to OnUpdateBannerPaused; Update and the patch callbacks reuse it
    /// when they show the banner again.
    /// </summary>
    public int m_BannerAdParam = 0;
    /// <summary>
    /// While true, Update re-shows the banner every bannerRefreshMaxTime seconds; pausing the
    /// banner turns this off.
    /// </summary>
    private bool isRefreshBanner = true;
    float bannerRefreshMaxTime = 10.0f;
    /// <summary>
    /// Slot params: these values go to the Java init and show calls and come back in the JSON param
    /// field, where they select the stored callbacks.
    /// </summary>
    public readonly int m_InterstitialAdParam = 1;
    float InterstitialAdRefreshMaxTime = 1f;
    public readonly int m_FullScreenAdParam = 1001;
    public readonly int m_PatchAdParam = 10001;
    public readonly int m_RewardVideoAdParam = 101;

    /// <summary>
    /// Callbacks by slot param. RequestRewardVideoAd fills the complete table and
    /// RequestNativeInterstitialAd the close table; a new request for the same slot replaces the
    /// earlier action.
    /// </summary>
    Dictionary<int, Action> onAdCompleteDic = new Dictionary<int, Action>();
    Dictionary<int, Action> onAdFailedDic = new Dictionary<int, Action>();
    Dictionary<int, Action> onAdShowDic = new Dictionary<int, Action>();
    Dictionary<int, Action> onAdCloseDic = new Dictionary<int, Action>();

    /// <summary>
    /// Members after ShowSplashAd take implicit values counting on from 10. Null has no branch in
    /// RequestAds, so requesting it does nothing.
    /// </summary>
    public enum AdsType
    {
        Null = 0,
        ShowBanner = 1,
        CloseBanner = 2,
        ShowNativeBanner = 3,
        CloseNativeBanner = 4,
        ShowInterstitialAd = 5,
        ShowReward = 6,
        ShowFullScreenVideo = 7,
        ShowNativeInterstitialAd = 8,
        ShowSplashAd = 9,
        ShowMultipleNativeInterstitialAd,
        ShowNativePatch,
        CloseNativePatch,

        ShowWaterFallBanner,
        CloseWaterFallBanner,

        ShowWaterFallInterstitialAd,

        ShowWaterFallReward,

        ShowWaterFallPatch,
        CloseWaterFallPatch,

        ShowWaterFallFloatIconAd,
        CloseWaterFallFloatIconAd,
    }

    private AdsMgr()
    {
    }

    private void Awake()
    {
        if (ins == null)
        {
            ins = this;
            // The surviving object gets a fixed name whatever it was called in the scene.
            gameObject.name = "SDKManager";

            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    /// <summary>
    /// Initialization must run first, because InitAds and every later call go through the activity
    /// object it fetches. In the editor there is no activity, and InitAds does nothing.
    /// </summary>
    void Start()
    {
        if (!isEditor)
        {
            Initialization();
        }
        InitAds();
    }
 
    void Update()
    {
        // Unity reports the Android back button as Escape; Quit then picks the platform exit or
        // Application.Quit.
        if (isUpdateToQuit)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Quit();
            }
        }

        // With the default 10 second interval the banner is shown again every 10 s using the last
        // slot; OnUpdateBannerPaused also zeroes the timer.
        if (isRefreshBanner)
        {
            bannerRefreshCurTime += Time.deltaTime;
            if (bannerRefreshCurTime >= bannerRefreshMaxTime)
            {
                bannerRefreshCurTime = 0;
                OnUpdateBannerPaused(false, m_BannerAdParam);
            }
        }

        // Runs whatever the banner state is: with a 1 second interval, a native interstitial
        // request with param 16, the slot InitAds registered for it, is sent roughly once a
        // second.
        InterstitialAdRefreshCurTime += Time.deltaTime;
        if (InterstitialAdRefreshCurTime >= InterstitialAdRefreshMaxTime)
        {
            InterstitialAdRefreshCurTime = 0;
            RequestAds(AdsType.ShowNativeInterstitialAd, 16);
        }
    }

    private void Initialization()
    {
        // The activity comes from UnityPlayer's static currentActivity field; every later Java
        // call is an instance call on this object.
        ac = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ao = ac.GetStatic<AndroidJavaObject>("currentActivity");
        channel = GetChannel();
    }

    private void InitAds()
    {
        if (isEditor)
        {
            return;
        }
        // Ad units are registered only when the channel matches this one value; other channels get
        // no init calls. Each call passes a unit type string, an empty openId, the slot param
        // later used to show that unit, and a limit of -1.
        if (channel == "xiaomi")
        {
            InitializeAds("initWaterFallBannerAd", "1", string.Empty, 0, -1);
            InitializeAds("initWaterFallInterstitialAd", "2", string.Empty, m_InterstitialAdParam, -1);
            InitializeAds("initWaterFallRewardAd", "4", string.Empty, m_RewardVideoAdParam, -1);
            InitializeAds("initWaterFallPatchAd", "5", string.Empty, m_PatchAdParam, -1);
            InitializeAds("initWaterFallFloatIconAd", "3", string.Empty, 15, -1);
           
            // Uses slot 16, the same param Update passes when it requests the native interstitial.
            InitializeAds("initNativeInterstitialAd", "<NATIVE_AD_IDS>", "<OPEN_ID>", 16, -1);
        }
    }

    /// <summary>
    /// Each branch calls the matching Java method with param boxed in an object array; the splash
    /// branch passes no argument. A type with no branch, or any type while ao is null, only
    /// produces the log line.
    /// </summary>
    public void RequestAds(AdsType Type, int param = -1)
    {       
        Debug.LogError("OnAdRequest------Type: " + Type + " Param: " + param);
        if (isEditor)
        {
            return;
        }   
        if (ao != null)
        {
            if (Type == AdsType.ShowBanner)
            {
                ao.Call("showBanner", new object[] { param });
            }
            else if (Type == AdsType.CloseBanner)
            {
                ao.Call("closeBanner", new object[] { param });
            }
            else if (Type == AdsType.ShowNativeBanner)
            {
                ao.Call("showNativeBanner", new object[] { param });
            }
            else if (Type == AdsType.CloseNativeBanner)
            {
                ao.Call("closeNativeBanner", new object[] { param });
            }
            else if (Type == AdsType.ShowInterstitialAd)
            {
                ao.Call("showInterstitialAd", new object[] { param });
            }
            else if (Type == AdsType.ShowReward)
            {
                ao.Call("showRewardVideo", new object[] { param });
            }
            else if (Type == AdsType.ShowFullScreenVideo)
            {
                ao.Call("showFullVideo", new object[] { param });
            }
            else if (Type == AdsType.ShowNativeInterstitialAd)
            {
                ao.Call("showNativeInterstitialAd", new object[] { param });
            }
            else if (Type == AdsType.ShowMultipleNativeInterstitialAd)
            {
                ao.Call("showMultipleNativeInterstitialAd", new object[] { param });
            }
            else if (Type == AdsType.ShowSplashAd)
            {
                ao.Call("showSplashAd");
            }
            else if (Type == AdsType.ShowNativePatch)
            {
                ao.Call("showNativePatch", new object[] { param });
            }
            else if (Type == AdsType.CloseNativePatch)
            {
                ao.Call("closeNativePatch", new object[] { param });
            }
            else if (Type == AdsType.ShowWaterFallBanner)
            {
                ao.Call("showWaterFallBannerAd", new object[] { param });
            }
            else if (Type == AdsType.CloseWaterFallBanner)
            {
                ao.Call("closeWaterFallBannerAd", new object[] { param });
            }
            else if (Type == AdsType.ShowWaterFallReward)
            {
                ao.Call("showWaterFallRewardAd", new object[] { param });
            }
            else if (Type == AdsType.ShowWaterFallInterstitialAd)
            {
                ao.Call("showWaterFallInterstitialAd", new object[] { param });
            }
            else if (Type == AdsType.ShowWaterFallPatch)
            {
                ao.Call("showWaterFallPatchAd", new object[] { param });
            }
            else if (Type == AdsType.CloseWaterFallPatch)
            {
                ao.Call("closeWaterFallPatchAd", new object[] { param });
            }
            else if (Type == AdsType.ShowWaterFallFloatIconAd)
            {
                ao.Call("showWaterFallFloatIconAd", new object[] { param });
            }
            else if (Type == AdsType.CloseWaterFallFloatIconAd)
            {
                ao.Call("closeWaterFallFloatIconAd", new object[] { param });
            }
        }
    }

    /// <summary>
    /// In the editor the callback runs at once; on device it waits in onAdCompleteDic under slot
    /// 101 until onAdComplete reports that param. The entry is not removed after it runs; the next
    /// request replaces it.
    /// </summary>
    public void RequestRewardVideoAd(Action onCompleteCallBack)
    {
        if (isEditor)
        {
            if (onCompleteCallBack != null)
            {
                onCompleteCallBack();
            }
        }
        else
        {
            // A null action is stored as well, and onAdComplete skips it.
            if (onAdCompleteDic.ContainsKey(m_RewardVideoAdParam))
            {
                onAdCompleteDic[m_RewardVideoAdParam] = onCompleteCallBack;
            }
            else
            {
                onAdCompleteDic.Add(m_RewardVideoAdParam, onCompleteCallBack);
            }
            RequestAds(AdsType.ShowWaterFallReward, m_RewardVideoAdParam);
        }
    }

    /// <summary>
    /// Same pattern as the reward request, but the action is a close callback under slot 1 and the
    /// waterfall interstitial is shown; onAdClose clears it after it runs, so it fires once per
    /// request.
    /// </summary>
    public void RequestNativeInterstitialAd(Action onCloseCallBack = null)
    {
        if (isEditor)
        {
            if (onCloseCallBack != null)
            {
                onCloseCallBack();
            }
        }
        else
        {
            if (onAdCloseDic.ContainsKey(m_InterstitialAdParam))
            {
                onAdCloseDic[m_InterstitialAdParam] = onCloseCallBack;
            }
            else
            {
                onAdCloseDic.Add(m_InterstitialAdParam, onCloseCallBack);
            }
            RequestAds(AdsType.ShowWaterFallInterstitialAd, m_InterstitialAdParam);
        }
    }

    private string GetChannel()
    {
        return ao.Call<string>("getChannel");
    }

    /// <summary>
    /// The two overloads differ only in taking one ad id or an array of ids; both forward their
    /// arguments in order to the named Java init method.
    /// </summary>
    private void InitializeAds(string Method, string adId, string openId, int param, int limit)
    {
        ao.Call(Method, adId, openId, param, limit);
    }

    private void InitializeAds(string Method, string[] adIds, string openId, int param, int limit)
    {
        ao.Call(Method, adIds, openId, param, limit);
    }

    string getWaterFallSetting(int param1, int param2)
    {
        return ao.Call<string>("getWaterFallSetting", new object[] { param1, param2 });
    }

    void ShowToast(string str)
    {
        ao.Call("showToast", new object[] { str });
    }

    /// <summary>
    /// Records param as the current banner slot, then closes or shows the waterfall banner. Pausing
    /// stops the Update timer; resuming restarts it from zero, so after a patch ad closes at second
    /// 4 the next automatic re-show comes at second 14.
    /// </summary>
    public void OnUpdateBannerPaused(bool pause, int param)
    {
        m_BannerAdParam = param;
        if (pause)
        {
            if (isNativeBanner)
            {
                RequestAds(AdsType.CloseWaterFallBanner, param);
            }
            else
            {
                RequestAds(AdsType.CloseWaterFallBanner, param);
            }
            isRefreshBanner = false;
            bannerRefreshCurTime = 0;
        }
        else
        {
            if (isNativeBanner)
            {
                RequestAds(AdsType.ShowWaterFallBanner, param);
            }
            else
            {
                RequestAds(AdsType.ShowWaterFallBanner, param);
            }
            isRefreshBanner = true;
            bannerRefreshCurTime = 0;
        }
    }

    /// <summary>
    /// With isQuitByPlatform set, exit goes through the platform's own quit call on the activity;
    /// otherwise the app closes directly.
    /// </summary>
    public void Quit()
    {
        if (isEditor)
        {
            Debug.LogError("onQuitGame===>>>" + isQuitByPlatform);
        }
        if (isQuitByPlatform)
        {
            ao.Call("onQuitGame");
        }
        else
        {
            Application.Quit();
        }
    }

    public void ShowPrivacyDialog(int type)
    {
        if (isEditor)
        {
            return;
        }
        ao.Call("showPrivacyDialog", type);
    }    

    /// <summary>
    /// Waits time seconds of scaled game time (1.5 by default) before running action; it only runs
    /// when started with StartCoroutine.
    /// </summary>
    IEnumerator CorAction(Action action, float time = 1.5f)
    {
        yield return new WaitForSeconds(time);
        if (action != null)
        {
            action();
        }
    }


    void onAdReady(object obj)
    {
        Debug.Log("WDunity_onAdFailed:" + obj.ToString());
        string jsonStr = obj.ToString();
        CallBackJson item = JsonUtility.FromJson<CallBackJson>(jsonStr);
    }

    /// <summary>
    /// The payload arrives as an object whose string is JSON with type, param and msg; param must
    /// be an integer string, since int.Parse throws on anything else.
    /// </summary>
    void onAdClose(object obj)
    {
        Debug.Log("WDunity_onAdClose:" + obj.ToString());
        string jsonStr = obj.ToString();
        CallBackJson item = JsonUtility.FromJson<CallBackJson>(jsonStr);
        int param = int.Parse(item.param);
        if (onAdCloseDic.ContainsKey(param))
        {
            Action action = onAdCloseDic[param];
            if (action != null)
            {
                action();
                // Clearing after the call makes a close callback one-shot; a close with no pending
                // action is ignored.
                onAdCloseDic[param] = null;
            }
        }
        // When the patch slot (10001) or param 14 closes, the banner is shown again with the last
        // slot and its timer restarts.
        if (param == m_PatchAdParam || param == 14)
        {
            OnUpdateBannerPaused(false, m_BannerAdParam);
        }
    }


    void onAdShow(object obj)
    {
        Debug.Log("WDunity_onAdShow:" + obj.ToString());
        string jsonStr = obj.ToString();
        CallBackJson item = JsonUtility.FromJson<CallBackJson>(jsonStr);
        int param = int.Parse(item.param);
        if (onAdShowDic.ContainsKey(param))
        {
            Action action = onAdShowDic[param];
            if (action != null)
            {
                action();
            }
        }

        // When the patch slot or param 14 shows, the banner is closed and its refresh timer
        // stopped until the matching close callback resumes it.
        if (param == m_PatchAdParam || param == 14)
        {
            OnUpdateBannerPaused(true, m_BannerAdParam);
        }
    }

    void onAdFailed(object obj)
    {
        Debug.Log("WDunity_onAdFailed:" + obj.ToString());
        string jsonStr = obj.ToString();
        CallBackJson item = JsonUtility.FromJson<CallBackJson>(jsonStr);
        // Compares the raw string before parsing, so "101" triggers the no-ads toast while "0101",
        // which parses to 101, would not.
        if (item.param == m_RewardVideoAdParam.ToString())
        {
            ShowToast("暂无广告资源");
        }
        int param = int.Parse(item.param);

        if (onAdFailedDic.ContainsKey(param))
        {
            Action action = onAdFailedDic[param];
            if (action != null)
            {
                action();
            }
        }

    }
    void onAdClick(object obj)
    {
        Debug.Log("WDunity_onAdClick:" + obj.ToString());
    }

    /// <summary>
    /// The handlers parse param as an integer; type and msg are only written to the log.
    /// </summary>
    public class CallBackJson
    {
        public string type;
        public string param;
        public string msg;
    }

    /// <summary>
    /// Runs the stored completion action for the reported slot without removing it; for slot 101
    /// this is the callback given to RequestRewardVideoAd.
    /// </summary>
    void onAdComplete(object obj)
    {
        Debug.Log("WDunity_onAdComplete:" + obj.ToString());
        string jsonStr = obj.ToString();
        CallBackJson item = JsonUtility.FromJson<CallBackJson>(jsonStr);
        Debug.Log("DALMEVIA :" + item.type);
        Debug.Log("DALMEVIA :" + item.param);
        Debug.Log("DALMEVIA :" + item.msg);
        int param = int.Parse(item.param);
        Debug.LogError("===>>>"+ param );
        if (onAdCompleteDic.ContainsKey(param))
        {

            Debug.LogError("===>>>" + 1);
            Action action = onAdCompleteDic[param];
            Debug.LogError("===>>>" + 2);
            if (action != null)
            {
                action();
                Debug.LogError("===>>>" + 3);
            }
        }
    }

    /// <summary>
    /// Links an analytics event type to the event id sent to the Java side; the list of these is
    /// filled in the inspector.
    /// </summary>
    [Serializable]
    public class TDDataItem
    {
        public TDDataType type;
        public string evtId = string.Empty;
    }

    [SerializeField]
    List<TDDataItem> tdDataItems = new List<TDDataItem>();

    public void ReportTalkingDataEvent(TDDataType type, string desc)
    {
        // Find returns the first item with that type, so later duplicates are ignored and an
        // unlisted type sends nothing.
        TDDataItem item = tdDataItems.Find(p => p.type == type);
        if (item != null)
        {
            ao.Call("tdEvent", item.evtId, desc);
        }
    }

    public void ReportTalkingDataEvent(TDDataType type)
    {
        TDDataItem item = tdDataItems.Find(p => p.type == type);
        if (item != null)
        {
            // Same lookup as the overload above, with a fixed description string.
            ao.Call("tdEvent", item.evtId, "1:1");
        }
    }

}
