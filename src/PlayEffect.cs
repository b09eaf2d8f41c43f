/*
 * Loads an effect under a parent at a local position, facing a direction, and counts its lifetime
 * down each frame. When the time reaches zero it destroys the object and then calls onEnd.
 */
using System;
using UnityEngine;

/// <summary>
/// 在某物体下播放特效，时长大于 0 时到时移除并回调
/// </summary>
public class PlayEffect : MonoBehaviour
{
    private float m_LeftTime;
    private Action m_OnEnd;

    public static PlayEffect PlayGameEffect(string name, Vector3 pos, Vector3 dir, GameObject parent, float seconds, Action onEnd)
    {
        GameObject go = ResourceMgr.LoadEffect(name);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = pos;
        go.transform.localEulerAngles = ExtendTool.ForwardToAngle(dir);

        // A PlayEffect already on the prefab is reused rather than duplicated.
        PlayEffect effect = go.AddMissingComponent<PlayEffect>();
        effect.m_LeftTime = seconds;
        effect.m_OnEnd = onEnd;
        return effect;
    }

    void Update()
    {
        // Zero or negative seconds never count down, so such an effect stays until removed
        // elsewhere and onEnd is never called.
        if (m_LeftTime <= 0)
        {
            return;
        }

        m_LeftTime -= Time.deltaTime;
        if (m_LeftTime <= 0)
        {
            Destroy(gameObject);
            if (m_OnEnd != null)
            {
                m_OnEnd();
            }
        }
    }
}
