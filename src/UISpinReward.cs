/*
 * Reward popup that scales in and out, shows the icon, name and amount of the prize row picked by
 * m_data, grants that prize by its type, and closes from its OK button. The grant happens in
 * Refresh, which runs on each show, so showing it again grants again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 转盘抽中的奖励，数据为奖励 ID（1~6，奖池表的第几项）；显示时按 type 发放一次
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
        // IDs are 1-based, e.g. 1 reads row 0 and 6 reads row 5.
        PrizeDesc desc = Game.TableMgr.GetInstance().GetPrizeDescList()[(int)m_data - 1];
        m_Icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/" + desc.icon);
        m_NameText.SetText(desc.text);
        m_NumText.text = "x" + desc.num;
        // A type not matched below is shown but grants nothing.
        switch ((SpinTypeEnum)desc.type)
        {
            case SpinTypeEnum.Time:
                // After raising the count, the event tells listeners to redraw it.
                Global.gPlayerData.Money5Time += desc.num;
                EventManager.Trigger(EventEnum.Refresh_5_SpeedUp);
                break;
            case SpinTypeEnum.Box:
                // One call per unit of num, e.g. num 3 makes three calls.
                for (int i = 0; i < desc.num; i++)
                {
                    PowerUpMgr.CreateFreeDropCar(4, true);
                }
                break;
            case SpinTypeEnum.Speed:
                Global.gPlayerData.ChangeSpeedUp(desc.num);
                break;
            case SpinTypeEnum.Reward:
                Global.gPlayerData.ChangeMoney(desc.num);
                break;
            case SpinTypeEnum.Diamond:
                Global.gPlayerData.ChangeDiamond(desc.num);
                break;
        }
    }
}
