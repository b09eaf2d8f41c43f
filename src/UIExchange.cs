/*
 * Lets the player turn money into DaiBi at a fixed 10,000 money per DaiBi. The chosen count lives
 * in CurDaiBi. The text field, the min and max buttons and the held add and minus buttons all
 * change it and clamp it between 1 and the most the player can afford. Each change then calls
 * ChangeValue to redraw the count and the cost, and to set whether the exchange button is enabled.
 * Held buttons repeat through named TimerMgr timers, which stop on release, at a limit, or on
 * Hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIExchange : UIPage
{
    private Button m_CloseBtn;

    private Button m_MinusBtn;

    private Button m_AddBtn;

    private Button m_MinBtn;

    private Button m_MaxBtn;

    private InputField m_ValueText;

    private Text m_ConsumeText;

    private Button m_ExchangeBtn;

    /// <summary>
    /// Money per DaiBi, so 3 DaiBi cost 3 * 10000 = 30,000.
    /// </summary>
    const int moneyScale = 10000;

    /// <summary>
    /// The currently selected count. It only ever changes by whole steps, by digits-only input or
    /// by a floored maximum.
    /// </summary>
    decimal CurDaiBi = 0;

    public UIExchange() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIExchange";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        // Must run before registEvent, which adds a listener to m_ValueText, and registCompents is
        // what assigns that field.
        registCompents();
        registEvent();
    }

    private void registEvent()
    {
        m_ValueText.onEndEdit.AddListener(onEndEdit);
    }

    void onEndEdit(string str)
    {
        // Keeps only the characters 0–9, so "1,234" becomes 1234 and any sign or separator is
        // dropped.
        char[] cs = str.ToCharArray();
        string newStr = string.Empty;
        for (int i = 0; i < cs.Length; i++)
        {
            if (cs[i] >= '0' && cs[i] <= '9')
            {
                newStr += cs[i];
            }
        }
        CurDaiBi = Util.Str2Decimal(newStr);
        // The floor of 1 is applied before the ceiling, so the ceiling wins when they conflict.
        // With 5,000 money the maximum is 0, and the count becomes 0.
        if (CurDaiBi <= 0)
        {
            CurDaiBi = 1;
        }
        if (CurDaiBi >= GetMaxDaiBi())
        {
            CurDaiBi = GetMaxDaiBi();
        }
        ChangeValue();
    }

    private void registCompents()
    {
        //close Button
        m_CloseBtn = RegistBtnAndClick("CloseBtn", OnBtnClose);

        // Minus and add listen for pointer down and up rather than a click, so holding the button
        // keeps stepping.
        GameObject minusGo = RegistCompent<Transform>("centerNode/minusBtn").gameObject;
        EventTriggerListener eventListenr = EventTriggerListener.Get(minusGo);
        eventListenr.onDown += OnMinusDown;
        eventListenr = EventTriggerListener.Get(minusGo);
        eventListenr.onUp += OnMinusUp;

        GameObject addGo = RegistCompent<Transform>("centerNode/addBtn").gameObject;
        eventListenr = EventTriggerListener.Get(addGo);
        eventListenr.onDown += OnAddDown;
        eventListenr = EventTriggerListener.Get(addGo);
        eventListenr.onUp += OnAddUp;

        m_MinBtn = RegistBtnAndClick("centerNode/minBtn", OnBtnMin);
        m_MaxBtn = RegistBtnAndClick("centerNode/maxBtn", OnBtnMax);
        m_ExchangeBtn = RegistBtnAndClick("centerNode/exchangeBtn", OnBtnExchange);

        m_ValueText = RegistCompent<InputField>("centerNode/ValueText");

        m_ConsumeText = RegistCompent<Text>("centerNode/consumeImage/consumeText");
        Text text = RegistCompent<Text>("titleText");
        ExtendTool.SetText(text, "CoinExchange");
        text = RegistCompent<Text>("centerNode/exchangeBtn/Text");
        ExtendTool.SetText(text, "Exchange");
        text = RegistCompent<Text>("centerNode/minBtn/Text");
        ExtendTool.SetText(text, "min");
        text = RegistCompent<Text>("centerNode/maxBtn/Text");
        ExtendTool.SetText(text, "max");
    }
    private void OnAddUp(GameObject go)
    {
        TimerMgr.Instance.Destroy("ExchangeAddKey");
    }
    private void OnAddDown(GameObject go)
    {
        SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01, false);
        // Steps once at once, then every 0.1 s under ExchangeAddKey until OnAddUp or RefreshAdd
        // destroys that timer. Nothing starts if the count is already at the maximum.
        if (CurDaiBi < GetMaxDaiBi())
        {
            RefreshAdd();
            TimerMgr.Instance.AddTimerRepeat("ExchangeAddKey", 0.1f, RefreshAdd);
        }
    }

    private void OnMinusUp(GameObject go)
    {
        TimerMgr.Instance.Destroy("ExchangeMinusKey");
    }
    private void RefreshAdd()
    {
        CurDaiBi++;
        // Reaching the maximum clamps the count and stops the repeat timer from inside the tick,
        // so holding past the limit does nothing more.
        if (CurDaiBi >= GetMaxDaiBi())
        {
            CurDaiBi = GetMaxDaiBi();
            TimerMgr.Instance.Destroy("ExchangeAddKey");
        }
        ChangeValue();
    }
    private void OnMinusDown(GameObject go)
    {
        SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01, false);
        // Same pattern as OnAddDown, with 1 as the lower limit and ExchangeMinusKey as the timer
        // key.
        if (CurDaiBi > 1)
        {
            RefreshMinus();
            TimerMgr.Instance.AddTimerRepeat("ExchangeMinusKey", 0.1f, RefreshMinus);
        }
    }

    private void RefreshMinus()
    {
        CurDaiBi--;
        if (CurDaiBi <= 1)
        {
            CurDaiBi = 1;
            TimerMgr.Instance.Destroy("ExchangeMinusKey");
        }
        ChangeValue();
    }

    private void OnBtnExchange(string obj)
    {
        // Affordability is checked again at click time. On success the DaiBi are credited and
        // CurDaiBi * 10000 money is consumed.
        if (CurDaiBi > 0 && Global.gPlayerData.JudgeMoneyIsFull(CurDaiBi * moneyScale))
        {
            Global.gPlayerData.ChangeDaiBi(CurDaiBi);
            Global.gPlayerData.ConsumeMoney(CurDaiBi * moneyScale);
        }
    }

    private void OnBtnMax(string obj)
    {
        CurDaiBi = GetMaxDaiBi();
        // With less than 20,000 money the maximum is 0 or 1, and the count is set to 1.
        if (CurDaiBi <= 1)
        {
            CurDaiBi = 1;
        }
        ChangeValue();
    }

    private void OnBtnMin(string obj)
    {
        CurDaiBi = 1;
        ChangeValue();
    }

    private void OnBtnAdd(string obj)
    {
        CurDaiBi++;
        // If the maximum is 1 or less, the count stays at 1. Otherwise it is capped at the
        // maximum.
        if (CurDaiBi >= GetMaxDaiBi())
        {
            if (GetMaxDaiBi() <= 1)
            {
                CurDaiBi = 1;
            }
            else
            {
                CurDaiBi = GetMaxDaiBi();
            }
        }
        ChangeValue();
    }

    private void OnBtnMinus(string obj)
    {
        CurDaiBi--;
        // Dropping to 0 or below snaps back to 1.
        if (CurDaiBi <= 0)
        {
            CurDaiBi = 1;
        }
        ChangeValue();
    }

    private void ChangeValue()
    {
        // Redraws everything from CurDaiBi: the count with no decimals and the cost with two.
        // Exchange is enabled only when JudgeMoneyIsFull accepts that cost.
        ExtendTool.FormatCoin(m_ValueText, CurDaiBi, 0);
        decimal needMoney = CurDaiBi * moneyScale;
        m_ExchangeBtn.interactable = Global.gPlayerData.JudgeMoneyIsFull(needMoney);
        ExtendTool.FormatCoin(m_ConsumeText, needMoney, 2);
    }

    private decimal GetMaxDaiBi()
    {
        // Whole DaiBi affordable: 25,500 money / 10000 = 2.55, floored to 2.
        return decimal.Floor(Global.gPlayerData.nOwnMoney / moneyScale);
    }

    private void OnBtnClose(string obj)
    {
        PageMgr.ClosePage<UIExchange>();
    }

    public override void Refresh()
    {
        base.Refresh();
        // Each refresh starts the selection again at 1.
        CurDaiBi = 1;
        ChangeValue();
    }

    public override void Active()
    {
        base.Active();
    }

    public override void Hide()
    {
        base.Hide();
        // Stops both repeat timers, so a button held while the page hides does not keep changing
        // the count.
        TimerMgr.Instance.Destroy("ExchangeAddKey");
        TimerMgr.Instance.Destroy("ExchangeMinusKey");
    }
}
