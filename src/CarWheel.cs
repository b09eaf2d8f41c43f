/*
 * Spins a wheel around its local X axis every frame while turning is switched on. Init sets the
 * wheel's mounting rotation for its side and derives the turn speed. UpdateSpeed recalculates that
 * speed, and StartTurn and StopTurn switch the spinning on and off.
 */
using UnityEngine;

public class CarWheel : MonoBehaviour
{
    
    const float cfg_EachTurnDis = 2;

    private float m_fTurnSpeed;
    bool isTuring = false;
    /// <summary>
    /// Set by Init, so Init comes before StartTurn.
    /// </summary>
    private Transform m_Trans;
	private CarWheelType eType;

    /// <summary>
    /// 初始化
    /// </summary>
	public void Init(float Speed, CarWheelType _eType) {
		eType = _eType;
		if(eType == CarWheelType.Right)
            this.transform.localRotation = Quaternion.Euler(90,0,0);
        else
            this.transform.localRotation = Quaternion.Euler(-90,180,0);
        // Degrees per second: for Speed 2 a right wheel gets 180 * 2 * 0.3 = 108, and any other
        // wheel gets -108.
        m_fTurnSpeed = 180 * Speed * (eType != CarWheelType.Right ? -1 : 1) * 0.3f;
        m_Trans = transform;
    }
    /// <summary>
    /// 更新转速。
    /// </summary>
    public void UpdateSpeed(float Speed )
    {
		m_fTurnSpeed = 180 * Speed * (eType != CarWheelType.Right ? -1 : 1) * 0.3f;
	}

    /// <summary>
    /// 开始滚轮胎
    /// </summary>
    public void StartTurn()
    {
        isTuring = true;
    }
    /// <summary>
    /// 停止滚轮胎。
    /// </summary>
    public void StopTurn()
    {
        isTuring = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isTuring)
            m_Trans.Rotate(m_fTurnSpeed * Time.deltaTime, 0, 0, Space.Self);
    }

}
