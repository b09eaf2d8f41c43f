/*
 * Shows an amount of free money that the player collects by watching a rewarded video. Active
 * computes the amount once through GetCoinNum, which starts from the price of the shop's current
 * unlock car and scales it down by today's claim count, then shows it. A successful video pays
 * that stored amount, counts the claim with today's day number and closes the page.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFreeMoney : UIPage
{
    private Image icon;
    private Text num;

    private decimal money;

    public UIFreeMoney() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIFreeMoney";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registCompents();
    }

    private void registCompents()
    {
        RegistBtnAndClick("CloseBtn", OnCloseClick);
        RegistBtnAndClick("Button", OnShareClick);

        icon = RegistCompent<Image>("num/icon");
        num = RegistCompent<Text>("num");

        ExtendTool.SetText(RegistCompent<Text>("TitleLabel"), "freecoins");
        ExtendTool.SetText(RegistCompent<Text>("TitleLabel/txt"), "GetFreeCoin");
        ExtendTool.SetText(RegistCompent<Text>("Button/txt"), "mianfei");
    }


    private void OnShareClick(string obj)
    {
        AdsMgr.ins.RequestRewardVideoAd(() => OnRewardResult(true));
    }

    private void OnRewardResult(bool isSuccess)
    {
        if (isSuccess)
        {
            GetReward();
            PageMgr.ClosePage<UIFreeMoney>();
        }
    }

    private void GetReward()
    {
        Global.gPlayerData.FreeGetCoinNum++;
        // Stores the day's number since year 1, the same unit GetCoinNum compares against.
        Global.gPlayerData.FreeGetCoinTime = (int)(System.DateTime.Today - System.DateTime.MinValue).TotalDays;
        Global.gPlayerData.ChangeMoney(money);
    }

    private void OnCloseClick(string obj)
    {
        PageMgr.ClosePage<UIFreeMoney>();
    }

    /// <summary>
    /// The day's number is compared. A different day resets the claim count. Claims 0–1
    /// pay the full price, 2–3 pay 50%, and 4 or more pay 30%. For example, a price of 1,000 with 3
    /// claims gives 500.
    /// </summary>
    decimal GetCoinNum()
    {
        int lastTime = Global.gPlayerData.FreeGetCoinTime;

        int curTime = (int)(System.DateTime.Today - System.DateTime.MinValue).TotalDays;
        // The reset happens when the amount is shown, so the first claim of a new day counts up
        // from 0.
        if (curTime != lastTime)
        {
            Global.gPlayerData.FreeGetCoinNum = 0;
        }

        // Kept as a float, so dividing by 2 keeps the fraction until it is floored.
        float claimCount = Global.gPlayerData.FreeGetCoinNum;

        decimal result = PowerUpMgr.getShopPirce(PowerUpMgr.getShopLockCarId());
        int i = (int)Mathf.Floor(claimCount / 2f);
        if (i > 0)
        {
            float[] range = new float[] { 0.5f, 0.3f };
            int indx = i - 1;

            // Caps the index at the last rate: 6 claims give i = 3 and index 2, capped to 1, so
            // 30%.
            indx = Mathf.Min(indx, (range.Length - 1));

            result *= (decimal)range[indx];
        }
        return result;
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Active()
    {
        base.Active();
        icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/jinbid");
        // The amount is fixed here, and GetReward pays this stored value.
        money = GetCoinNum();
        ExtendTool.FormatCoin(num, money, 2);
    }

    public override void Hide()
    {
        base.Hide();
    }
}
