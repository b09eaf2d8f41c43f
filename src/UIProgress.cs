/*
 * Race progress bar that reads a 0–100 percentage from CarMgr, fills the bar image with that value
 * over 100 and prints it. It updates once when shown and then through a TimerMgr timer keyed
 * "ProgressKey", which Hide removes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 比赛进度条，显示期间每帧取 CarMgr.getcurProgress()
/// </summary>
public class UIProgress : UIPage
{
    private Image m_Bar;
    private Text m_Value;

    public UIProgress() : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIProgress";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        m_Bar = RegistCompent<Image>("bar");
        m_Value = RegistCompent<Text>("bar/value");
    }

    public override void Active()
    {
        base.Active();
        UpdateProgress();
        // 间隔 0：每帧一次
        TimerMgr.Instance.AddTimerRepeat("ProgressKey", 0, UpdateProgress);
    }

    public override void Hide()
    {
        base.Hide();
        TimerMgr.Instance.Destroy("ProgressKey");
    }

    private void UpdateProgress()
    {
        double progress = CarMgr.GetInstance().getcurProgress();
        // fillAmount wants 0..1, e.g. progress 45 gives 0.45.
        m_Bar.fillAmount = (float)progress / 100;
        // The double is printed as it stands, with no rounding.
        m_Value.text = progress + "%";
    }
}
