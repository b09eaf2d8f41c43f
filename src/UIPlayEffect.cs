/*
 * Shows the finish effect under this page at the origin, facing forward, for EffectTime seconds,
 * and the effect's completion callback closes the page, so it stays open only as long as the
 * effect plays.
 */
using UnityEngine;

/// <summary>
/// 冲过终点的特效，播完（到结算页出现）自动关闭
/// </summary>
public class UIPlayEffect : UIPage
{
    // 与 CarControl.DelayShowPanel 中特效到结算页的间隔一致
    private const float EffectTime = GameDefine.Victory_Page_Duration;

    public UIPlayEffect() : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIPlayEffect";
    }

    public override void Active()
    {
        base.Active();
        PlayEffect.PlayGameEffect("FinishEffect", Vector3.zero, Vector3.forward, gameObject, EffectTime, () =>
        {
            PageMgr.ClosePage<UIPlayEffect>();
        });
    }
}
