/*
 * Popup with a half-transparent backdrop that blocks clicks, which also turns the UI event system
 * off while shown and back on when hidden.
 */
using UnityEngine;

/// <summary>
/// 购买进行中的遮罩，显示期间界面不响应点击（LoadingMgr.onBuyResult 关闭）
/// </summary>
public class UIMask : UIPage
{
    public UIMask() : base(UIType.PopUp, UIMode.DoNothing, UICollider.WithBg)
    {
        uiPath = "UIPrefab/UIMask";
    }

    public override void Active()
    {
        base.Active();
        UIRoot.Instance.EnableEventSystem(false);
    }

    public override void Hide()
    {
        base.Hide();
        UIRoot.Instance.EnableEventSystem(true);
    }
}
