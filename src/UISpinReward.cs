using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 转盘抽中的奖励，数据为奖励 ID（1~6，奖池表的第几项）
/// </summary>
public class UISpinReward : UIPage
{
    private Image m_Icon;
    private Text m_NameText;
    private Text m_NumText;

    public UISpinReward() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UISpinReward";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        m_Icon = RegistCompent<Image>("icon");
        m_NameText = RegistCompent<Text>("name");
        m_NumText = RegistCompent<Text>("num");
        RegistBtnAndClick("btnOk", (string str) => { PageMgr.ClosePage(this); });
    }

    public override void Refresh()
    {
        base.Refresh();
        PrizeDesc desc = Game.TableMgr.GetInstance().GetPrizeDescList()[(int)m_data - 1];
        m_Icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/" + desc.icon);
        m_NameText.SetText(desc.text);
        m_NumText.text = "x" + desc.num;
    }
}
