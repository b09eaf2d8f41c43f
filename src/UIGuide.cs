/*
 * Tutorial hint page that shows either its 'down' or its 'up' child, chosen by the GuideData given
 * as page data. instance points at the page only between Active and Hide, so outside code sees
 * null whenever the hint is not shown.
 */
using UnityEngine;

/// <summary>
/// 新手引导提示：引导比赛中到弯道前提示按下（左转）或松开（右转）
/// </summary>
public class UIGuide : UIPage
{
    public static UIGuide instance;

    private GameObject m_Down;
    private GameObject m_Up;

    public UIGuide() : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIGuide";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        m_Down = RegistCompent<Transform>("down").gameObject;
        m_Up = RegistCompent<Transform>("up").gameObject;
    }

    public override void Active()
    {
        base.Active();
        instance = this;
        SetPosition(true);
    }

    public override void Hide()
    {
        base.Hide();
        instance = null;
    }

    /// <summary>
    /// 显示或收起提示，isDown 决定提示按下还是松开
    /// </summary>
    public void SetPosition(bool isShow)
    {
        // m_data has to be a GuideData or this cast throws; with isShow false both children are
        // hidden whatever isDown is.
        bool isDown = ((GuideData)m_data).isDown;
        m_Down.SetActive(isShow && isDown);
        m_Up.SetActive(isShow && !isDown);
    }
}
