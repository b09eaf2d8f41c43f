/*
 * Plays one flying-coin effect at a time. A counter is tweened linearly from 0 to 10 over one
 * second. The effect moves from the UI root's center toward the target in step with the counter.
 * An update event is sent whenever the counter passes a new whole number, and a completion event
 * is sent after the effect is removed.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 金币（钻石）飞向目标位置的特效：每到一枚通知 MoneyEffectPlayUpdate，飞完通知 MoneyEffectPlayComplete
/// </summary>
public class MoneyEffectMgr
{
    private const int CoinCount = 10;
    private const float PlayTime = 1;

    private static MoneyEffectMgr g_Instance;

    private Tween m_Tween;
    private GameObject m_Effect;

    public static MoneyEffectMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new MoneyEffectMgr();
        }
        return g_Instance;
    }

    public void ShowMoneyEffect(Vector2 pos, MoneyType type)
    {
        // Starting a new flight kills the running tween without its completion callback, so the
        // earlier flight never sends its complete event.
        CloseMoneyEffect();

        // 从界面中央飞出
        m_Effect = ResourceMgr.LoadEffect("MoneyEffect");
        m_Effect.transform.SetParent(UIRoot.Instance.transform);
        m_Effect.transform.localPosition = Vector3.zero;
        Vector3 from = m_Effect.transform.position;
        Vector3 to = pos;

        float arrived = 0;
        int count = 0;
        m_Tween = DOTween.To(() => arrived, x => arrived = x, CoinCount, PlayTime)
            .SetEase(Ease.Linear)
            .OnUpdate(() =>
            {
                m_Effect.transform.position = Vector3.Lerp(from, to, arrived / CoinCount);
                // A slow frame may jump several whole numbers at once, for example from 2.9 to
                // 4.1; that sends only one update event.
                if ((int)arrived > count)
                {
                    count = (int)arrived;
                    EventManager.Trigger<MoneyType>(EventEnum.MoneyEffectPlayUpdate, type);
                }
            })
            .OnComplete(() =>
            {
                // The reference is cleared first so CloseMoneyEffect does not kill the tween from
                // inside its own completion callback.
                m_Tween = null;
                CloseMoneyEffect();
                EventManager.Trigger(EventEnum.MoneyEffectPlayComplete);
            });
    }

    public void CloseMoneyEffect()
    {
        if (m_Tween != null)
        {
            m_Tween.Kill(false);
            m_Tween = null;
        }
        if (m_Effect != null)
        {
            Object.Destroy(m_Effect);
            m_Effect = null;
        }
    }
}
