/*
 * Moves the scene camera between a home view and a race view that follows the player's car. Awake
 * records the home pose of the object named Camera. UpdateRunPos places the race start above the
 * map origin, ChangeRunPos switches to that pose, and LateUpdate then eases the camera toward the
 * target. ChangeCameraPosAndRotation restores the recorded home pose. UpdateRunPos must run before
 * ChangeRunPos; otherwise the race view starts at (0,0,0).
 */
using UnityEngine;

/// <summary>
/// 场景相机控制（挂在 CarRoot 上）：主页视角为场景里相机的原始位置，比赛视角跟随玩家车。
/// </summary>
public class CameraMgr : MonoBehaviour
{
    /// <summary>
    /// Holds the instance whose Awake ran last.
    /// </summary>
    public static CameraMgr g_Init;

    // 比赛视角：相机相对车的偏移和朝向（斜后上方，赛道只沿 -x、-z 延伸）
    public Vector3 RunOffset = new Vector3(10, 14, 10);
    public Vector3 RunAngle = new Vector3(45, 225, 0);
    public float FollowSpeed = 5;

    private Transform m_Camera;
    private CarControl m_Target;
    private Vector3 m_HomePos;
    private Quaternion m_HomeRot;
    private Vector3 m_RunPos;
    private bool m_IsRun = false;

    void Awake()
    {
        g_Init = this;
        m_Camera = GameObject.Find("Camera").transform;
        m_HomePos = m_Camera.position;
        m_HomeRot = m_Camera.rotation;
    }

    public void SetTarget(CarControl target)
    {
        m_Target = target;
    }

    /// <summary>
    /// 按地图起点计算比赛视角的起始位置；比赛视角下相机随即移过去
    /// </summary>
    public void UpdateRunPos()
    {
        // When the race view is already on, the camera jumps straight to the new start; otherwise
        // the position is only stored.
        m_RunPos = NewMapRoad.Inst().GetOriginVector() + RunOffset;
        if (m_IsRun)
        {
            m_Camera.position = m_RunPos;
        }
    }

    /// <summary>
    /// 主页视角 → 比赛视角
    /// </summary>
    public void ChangeRunPos()
    {
        m_IsRun = true;
        m_Camera.position = m_RunPos;
        m_Camera.eulerAngles = RunAngle;
    }

    /// <summary>
    /// 立即对准目标（复活后）
    /// </summary>
    public void UpdatePos()
    {
        if (m_Target != null)
        {
            m_Camera.position = m_Target.position + RunOffset;
        }
    }

    /// <summary>
    /// 天空色（相机背景色）换成当前地图的
    /// </summary>
    public void ChangeSkyColor()
    {
        // The true argument includes inactive child cameras, so every weather variant gets the
        // color.
        foreach (Camera cam in m_Camera.GetComponentsInChildren<Camera>(true))
        {
            cam.backgroundColor = NewMapRoad.Inst().skyColor();
        }
    }

    /// <summary>
    /// 回到主页视角
    /// </summary>
    public void ChangeCameraPosAndRotation()
    {
        m_IsRun = false;
        m_Camera.position = m_HomePos;
        m_Camera.rotation = m_HomeRot;
    }

    void LateUpdate()
    {
        // 车隐藏（死亡）后相机停在原处
        if (!m_IsRun || m_Target == null || !m_Target.gameObject.activeInHierarchy)
        {
            return;
        }

        Vector3 pos = m_Camera.position;
        // The step is min(1, 5 × deltaTime) of the remaining gap. At 30 frames a second that is
        // about a sixth per frame; above one fifth of a second it snaps to the target.
        m_Camera.position = pos + (m_Target.position + RunOffset - pos) * Mathf.Min(1, FollowSpeed * Time.deltaTime);
    }
}
