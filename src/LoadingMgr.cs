/*
 * Boot object for the loading scene. Awake sets the frame rate and sleep policy, publishes the
 * singleton and root object, reads the country code, builds the player data and language, adds
 * TimerMgr, and keeps the object across scenes. Player data starts fresh unless isUsedData is set,
 * in which case saved data overwrites it before InitData. Global.Init then points
 * Global.gPlayerData at the same object, so InitPlayerData must run before anything reads Global.
 * Update runs a load timeout, and the store callbacks apply purchase results to that shared player
 * data.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class LoadingMgr : MonoBehaviour
{
   

    private static LoadingMgr _inst;

    GameObject _rootObject;
    public PlayerData gPlayerData;
    public bool isUsedData = false;
    public SystemLanguage CurLanguageType;
    public bool IsLoadCompleteScene;
    float m_CurTimeOut, m_maxTimeOut = 30;
    public string CurCountryCode;

    public static LoadingMgr Inst
    {
        get { return _inst; }
    }

    public GameObject RootObject
    {
        get { return _rootObject; }
    }

    void Awake()
    {
        // Raises the frame cap to 200 and keeps the screen from dimming for the whole session.
        Application.targetFrameRate = 200;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        _inst = this;
        _rootObject = gameObject;
        m_CurTimeOut = m_maxTimeOut;
        gameObject.AddMissingComponent<Consolation.TestConsole>();

        // Must be set before the log line, because JudgeCountryCodeIsCN reads CurCountryCode.
        CurCountryCode = Tools.StorageTool.CountryCode();
        UnityEngine.Debug.Log("get country code:" + Tools.StorageTool.CountryCode() + "---isCN=" + JudgeCountryCodeIsCN());
        InitPlayerData();
        InitLanguage();
        gameObject.AddMissingComponent<TimerMgr>();

        DontDestroyOnLoad(gameObject);
    }

    private void InitLanguage()
    {
        Debug.Log("curLanguage = " + Application.systemLanguage.ToString() +
            " IP=" + Network.player.ipAddress + " GUid=" + Network.player.guid);

        SystemLanguage lang = Application.systemLanguage;

        // Simplified and traditional both collapse to Chinese; any language other than Chinese,
        // French or Russian falls back to English.
        switch (lang)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:

                CurLanguageType = SystemLanguage.Chinese;
                break;

            case SystemLanguage.French:

                CurLanguageType = SystemLanguage.French;
                break;

            case SystemLanguage.Russian:

                CurLanguageType = SystemLanguage.Russian;
                break;

            default:

                CurLanguageType = SystemLanguage.English;
                break;
        }
    }

    void InitPlayerData()
    {
        gPlayerData = new PlayerData();

        // Defaults to false; as a public field it can be switched on in the Inspector.
        if (isUsedData)
        {
            Tools.StorageTool.LoadClassFromLocal<PlayerData>(ref gPlayerData);
        }

        gPlayerData.InitData();

        Global.Init();
    }

    // Use this for initialization
    void Start()
    {
        IsLoadCompleteScene = false;
        PageMgr.ShowPage<UIAttention>();
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down from 30 s until IsLoadCompleteScene is set. On reaching zero it clamps to 0
        // and fires LoadSceneTimeOut once; the positive check then stops it for good.
        if (m_CurTimeOut > 0 && !IsLoadCompleteScene)
        {
            m_CurTimeOut -= Time.deltaTime;

            if (m_CurTimeOut <= 0)
            {
                m_CurTimeOut = 0;

                EventManager.Trigger(EventEnum.LoadSceneTimeOut);
                UnityEngine.Debug.Log("m_CurTimeOut");
            }
        }
    }

    System.Action m_OnInitCallBack;

    /// <summary>
    /// Replaces any earlier pending callback.
    /// </summary>
    public void InitCallBack(Action InitCallBack)
    {
        m_OnInitCallBack = InitCallBack;
    }

    void InitSuccessCallBack()
    {
    }

    /// <summary>
    /// 获取产品字典回调
    /// </summary>
    private void onGetProduct(Dictionary<PayItemType, UnityEngine.Purchasing.Product> obj)
    {
        // The callback is one-shot: it runs on the first product list and is then cleared, so
        // later product updates only replace shopDic.
        if (m_OnInitCallBack != null)
        {
            UnityEngine.Debug.Log("onGetProduct");
            m_OnInitCallBack();

            m_OnInitCallBack = null;
        }

        //设置字典
        UIDiamondShopMgr.GetInstance().shopDic = obj;
    }

    /// <summary>
    /// 购买结果
    /// </summary>
    /// <param name="arg1">支付类型</param>
    /// <param name="arg2">商品对象</param>
    /// <param name="arg3">购买是否成功</param>
    private void onBuyResult(PayItemType arg1, UnityEngine.Purchasing.Product arg2, bool arg3)
    {
        PageMgr.ClosePage<UIMask>();
        UnityEngine.Debug.Log("arg1=" + arg1 + "-arg3=" + arg3);
        // A failed purchase only closes the mask. The Coin30 to Coin5700 range check relies on the
        // six packs being the only PayItemType values in that range.
        if (arg3)
        {
            if (arg1 == PayItemType.OffAds)
            {
                gPlayerData.IsShowAds = true;
            }
            else if (arg1 >= PayItemType.Coin30 && arg1 <= PayItemType.Coin5700)
            {
                // The diamond count for each pack comes from UIDiamondShopMgr. gPlayerData and
                // Global.gPlayerData refer to the same object after Global.Init.
                Global.gPlayerData.ChangeDiamond(UIDiamondShopMgr.GetInstance().GetDiamondByType(arg1));
            }
            TipsMgr.GetInstance().ShowTips("BuySucessed");
        }
    }

    /// <summary>
    /// 恢复完成
    /// </summary>
    /// <param name="arg1">支付类型</param>
    /// <param name="arg2">商品对象</param>
    private void onRestore(PayItemType arg1, UnityEngine.Purchasing.Product arg2)
    {
        if (arg1 == PayItemType.OffAds)
        {
            gPlayerData.IsShowAds = true;
        }
    }


    public bool JudgeCountryCodeIsCN()
    {
        // A substring test, so any code containing "CN" matches; it is case-sensitive and throws
        // if CurCountryCode is null.
        return CurCountryCode.Contains("CN");
    }

    public static void InitAds()
    {
        if (Tools.StorageTool.GetLocalAreaType() == LocalAreaType.China)
        {
            UnityEngine.Debug.Log("加载国内广告");
        }
        else
        {
            UnityEngine.Debug.Log("加载国外广告");
        }
    }
}
