/*
 * Runs a two-step rating prompt that pays out 200 diamonds. The "main" panel asks for a rating,
 * and agreeing switches to the "yes" panel. The reward is granted in Hide, and only if the
 * isReceive flag was set beforehand, so the flag must be set before the page closes. Declining
 * from the main panel closes the page with no reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAppraise : UIPage
{

    public UIAppraise() : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIApprais";
    }
    /// <summary>
    /// Shown on the "yes" panel by Refresh and added to the player's diamonds in Hide.
    /// </summary>
    private int rewardDiamond = 200;//奖励数量
    private RectTransform mainCanvas;//未评
    private RectTransform secondCanvas;//已评
    private Button yesBtnForMain;//评价
    private Button noBtnForMain;//推出
    private Button yesBtnForSecond;//去看看
    private Button closeBtn;//关闭

    private Text rewardDiamondText;

    public override void Awake(GameObject go)
    {        
        base.Awake(go);

        // The component paths "main" and "yes" are the two panels; Refresh and the button handlers
        // switch between them.
        mainCanvas = RegistCompent<RectTransform>("main");
        secondCanvas = RegistCompent<RectTransform>("yes");
        this.rewardDiamondText = RegistCompent<Text>("yes/icon/num");

        yesBtnForMain = RegistBtnAndClick("main/yesBtn", onBtnMainYes);
        noBtnForMain = RegistBtnAndClick("main/noBtn", onBtnMainNo);
        yesBtnForSecond = RegistBtnAndClick("yes/yesBtn", onBtnSecondYes);
        closeBtn = RegistBtnAndClick("CloseBtn", onBtnClose);

        // These strings are keys passed to SetText, not the literal text shown.
        this.RegistCompent<Text>("TitleLabel").SetText("playerFeedBack");
        this.RegistCompent<Text>("TitleLabel/txt").SetText("playerfeel");

        this.RegistCompent<Text>("main/yesBtn/txt1").SetText("playerYes");
        this.RegistCompent<Text>("main/noBtn/txt1").SetText("playerAgain");
        this.RegistCompent<Text>("yes/yesBtn/txt1").SetText("playerNow");
    }

    public override void Refresh()
    {
        base.Refresh();

        // Each refresh resets the page to the first panel, whatever panel was showing when it last
        // closed.
        rewardDiamondText.text = rewardDiamond.ToString();
        mainCanvas.gameObject.SetActive(true);
        secondCanvas.gameObject.SetActive(false);
    }

    private void visit()
    {
    }

    /// <summary>
    /// Read by Hide to decide whether to grant the reward; only the "yes"-panel button and the
    /// close button set it.
    /// </summary>
    private bool isReceive = false;

    public override void Hide()
    {
        base.Hide();

        // Granting also sets isAppraise, which UIEndFight checks so that this page is not offered
        // again.
        if (isReceive)
        {
            Global.gPlayerData.isAppraise=true;
            Global.gPlayerData.ChangeDiamond(rewardDiamond);
        }
    }

    private void onBtnMainYes(string obj)
    {
        mainCanvas.gameObject.SetActive(false);
        secondCanvas.gameObject.SetActive(true);
    }
    private void onBtnMainNo(string obj)
    {
        PageMgr.ClosePage<UIAppraise>();
    }
    private void onBtnSecondYes(string obj)
    {
        // Set before closing, since Hide is where the flag is read.
        isReceive = true;
        PageMgr.ClosePage<UIAppraise>();

        visit();
    }
    private void onBtnClose(string obj)
    {
        // Closing from the second panel still counts as accepting the reward; closing from the
        // main panel grants nothing.
        isReceive = secondCanvas.gameObject.activeSelf;
        PageMgr.ClosePage<UIAppraise>();
    }
}
