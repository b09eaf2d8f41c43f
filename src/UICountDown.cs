/*
 * Runs the pre-race 3-2-1 countdown, then hands control to the race. Refresh shows the starting
 * number, plays a scale pulse and starts a repeating timer under the key "CountDownKey". Each tick
 * lowers the count and pulses the number again. When the count reaches zero, the timer is
 * destroyed, the countdown page is swapped for the progress and fight pages, and the cars start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class UICountDown : UIPage
{
    public UICountDown()
        : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/CountDown";
    }
    private Text m_TimeText;
    private int m_CurTime;
    private int m_MaxTime = 3;
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        m_TimeText = this.RegistCompent<Text>("TimeText");
    }

    private void TweenText()
    {
        float number = 2;
        // Tweens a local value from 2 down to 1 over 0.5 seconds. OnUpdate copies it into a
        // uniform scale, so the digit shrinks to normal size.
        Tween tween =DOTween.To(() => number, x => number = x, 1, 0.5f);
        tween.SetEase(Ease.InSine);
        tween.OnUpdate(() => m_TimeText.transform.localScale = new UnityEngine.Vector3(number, number, number));
        SoundMgr.GetInstance().Play2DSound(AudioType.Start01);
    }
    
    private void UpdateTime()
    {
        m_CurTime--;
        // Starting from 3, the first two ticks show 2 and 1, and the third reaches 0 and starts
        // the race. The timer is destroyed first so that it cannot tick again.
        if (m_CurTime <= 0)
        {
            TimerMgr.Instance.Destroy("CountDownKey");
            m_CurTime = 0;
            PageMgr.ClosePage<UICountDown>();
            PageMgr.ShowPage<UIProgress>();
            PageMgr.ShowPage<UIFight>();
            GameInit.g_Init.IsPlay = true;

            CarMgr.GetInstance().StartPlay();
        }
        else
        {
            TweenText();
           
            m_TimeText.text = m_CurTime.ToString();
        }
    }

    public override void Refresh()
    {
        base.Refresh();
        m_CurTime = m_MaxTime;

        m_TimeText.text = m_CurTime.ToString();

        TweenText();
        TimerMgr.Instance.AddTimerRepeat("CountDownKey", 0.5f, UpdateTime);
    }

    public override void Active()
    {
        base.Active();
        // Input stays off for the whole countdown. UIEndFight turns it back on after a lost race.
        UIRoot.Instance.EnableEventSystem(false);

        PowerUpMgr.ResetShotBuff();
    }
    public override void Hide()
    {
        base.Hide();
        
    }
}
