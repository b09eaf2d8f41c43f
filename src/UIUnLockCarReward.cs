/*
 * Popup that grants diamonds for the car at Global.gPlayerData.iMaxLockedCarId. RefreshUI reads
 * that car's table row, shows the amount and decides which claim buttons are visible. The Get
 * button and the rewarded-video button both add the stored amount and close the page.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUnLockCarReward : UIPage
{
    /// <summary>
    /// The page is a popup with no mode action or collider, built from the prefab at uiPath.
    /// </summary>
    public UIUnLockCarReward() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIUnLockCarReward";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registerCompents();
    }

    private Image m_DiamondIcon;
    private Text m_DiamondTxt;

    private Button m_GetButton;
    private Button m_VideoButton;
    private Button m_CloseBtn;
    /// <summary>
    /// This is the amount both claim paths grant. It is set only in RefreshUI, so Refresh must run
    /// before either button can give the right value.
    /// </summary>
    int diamond;

    private void registerCompents()
    {
        RegistCompent<Text>("TitleLabel").SetText("UnLockCarReward");
        RegistCompent<Text>("GetBtn/txt1").SetText("GetReward1");
        RegistCompent<Text>("ShareBtn/txt1").SetText("mianfei");

        m_DiamondTxt = RegistCompent<Text>("num");

        m_GetButton = RegistBtnAndClick("GetBtn", OnGetClick);
        m_VideoButton = RegistBtnAndClick("ShareBtn", OnVideoBtnClick);

        m_CloseBtn = RegistBtnAndClick("ClosBtn", OnCloseClick);
    }

    private void OnCloseClick(string obj)
    {
        PageMgr.ClosePage<UIUnLockCarReward>();
    }

    void OnVideoBtnClick(string obj)
    {
        // The ad callback always runs RewardResut with true. The grant uses the diamond field as
        // it stands when the callback fires.
        AdsMgr.ins.RequestRewardVideoAd(() => RewardResut(true));
    }

    void RewardResut(bool isSuccess)
    {
        if (isSuccess)
        {
            if (Tools.StorageTool.GetLocalAreaType()==LocalAreaType.China)
            {
            }
            Global.gPlayerData.ChangeDiamond(diamond);
            PageMgr.ClosePage<UIUnLockCarReward>();;
        }
    }

    void OnGetClick(string obj)
    {
        Global.gPlayerData.ChangeDiamond(diamond);
        PageMgr.ClosePage<UIUnLockCarReward>();;
    }

    public override void Refresh()
    {
        base.Refresh();
        RefreshUI();
    }

    void RefreshUI()
    {
        CarDesc cdesc = Game.TableMgr.GetInstance().GetCarDesc(Global.gPlayerData.iMaxLockedCarId);
        // Example: with diamond 0 and share_diamond 50, Get is hidden, Video is shown and 50 is
        // granted. With diamond 30 and share_diamond 50, both are shown and either grants 30.
        bool isGet = cdesc.diamond>0;

        m_GetButton.gameObject.SetActive(isGet);
        m_VideoButton.gameObject.SetActive(cdesc.share_diamond>0);
        diamond = cdesc.diamond <= 0 ? cdesc.share_diamond : cdesc.diamond;
        m_DiamondTxt.text = "x " + diamond.ToString();

        // The close button is visible only when share_diamond is positive.
        m_CloseBtn.gameObject.SetActive(cdesc.share_diamond>0);
    }

    public override void Active()
    {
        base.Active();
    }

    public override void Hide()
    {
        base.Hide();
    }
}
