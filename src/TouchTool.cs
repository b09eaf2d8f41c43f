/*
 * Makes, on first request, a GameObject that survives scene loads and carries this component; each
 * frame it turns left mouse button state into one of the three callbacks given to SetDelegete.
 */
using System;
using UnityEngine;

/// <summary>
/// 每帧读取屏幕触摸：按下、按住、松开时回调
/// </summary>
public class TouchTool : MonoBehaviour
{
    private static TouchTool g_Instance;

    private Action m_OnHold;
    private Action m_OnDown;
    private Action m_OnUp;

    public static TouchTool GetInstance()
    {
        if (g_Instance == null)
        {
            GameObject go = new GameObject("TouchTool");
            DontDestroyOnLoad(go);
            g_Instance = go.AddComponent<TouchTool>();
        }
        return g_Instance;
    }

    /// <param name="onHold">按住时每帧</param>
    /// <param name="onDown">按下</param>
    /// <param name="onUp">松开</param>
    public void SetDelegete(Action onHold, Action onDown, Action onUp)
    {
        // All three callbacks are replaced together; passing null turns that one off, since Update
        // checks each for null.
        m_OnHold = onHold;
        m_OnDown = onDown;
        m_OnUp = onUp;
    }

    void Update()
    {
        // The branches exclude each other: a press frame fires only down, a release frame only up,
        // and hold runs only on the frames in between.
        if (Input.GetMouseButtonDown(0))
        {
            if (m_OnDown != null)
            {
                m_OnDown();
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (m_OnUp != null)
            {
                m_OnUp();
            }
        }
        else if (Input.GetMouseButton(0) && m_OnHold != null)
        {
            m_OnHold();
        }
    }
}
