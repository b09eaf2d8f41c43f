/*
 * Lazily created singleton that puts a Canvas, EventSystem and Camera on one GameObject kept
 * across scene loads, and gives switches for the event system and the camera.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 界面根节点：画布、事件系统和界面相机，首次使用时创建，切换场景不销毁
/// </summary>
public class UIRoot : MonoBehaviour
{
    static UIRoot m_Instance;
    EventSystem m_EventSystem;
    Camera m_Camera;

    public static UIRoot Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // AddComponent runs Awake immediately, so the event system and camera fields are
                // already set when Instance returns.
                m_Instance = new GameObject("UIRoot").AddComponent<UIRoot>();
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        gameObject.AddComponent<Canvas>();
        m_EventSystem = gameObject.AddComponent<EventSystem>();
        m_Camera = gameObject.AddComponent<Camera>();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 界面输入开关，关闭时不响应点击
    /// </summary>
    public void EnableEventSystem(bool enable)
    {
        // Every page shares this one switch, so whichever page last sets it decides whether clicks
        // work.
        m_EventSystem.enabled = enable;
    }

    public void EnableUICamera(bool enable)
    {
        m_Camera.enabled = enable;
    }
}
