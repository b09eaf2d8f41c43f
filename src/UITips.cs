/*
 * Popup that shows its data string and closes itself two seconds after each show, using a DOTween
 * float counter only as a timer.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 文字提示，显示 m_data 中的字符串，2 秒后自动关闭
/// </summary>
public class UITips : UIPage
{
    protected Text m_Text;
    private Tween m_CloseTween;

    public UITips() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UITips";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        m_Text = RegistCompent<Text>("text");
    }

    public override void Refresh()
    {
        base.Refresh();
        // Data that is not a string becomes null through the as cast, so the text is cleared.
        m_Text.text = m_data as string;
    }

    public override void Active()
    {
        base.Active();
        // 每次显示重新计时
        if (m_CloseTween != null)
        {
            m_CloseTween.Kill();
        }
        float time = 0;
        // The tweened local value is thrown away; only OnComplete matters, and it runs 2 s after
        // this show.
        m_CloseTween = DOTween.To(() => time, x => time = x, 2f, 2f).OnComplete(() => PageMgr.ClosePage(this));
    }
}
