/*
 * Runs one car along the road as a state machine: each Update runs the current state's step, moves
 * the car along m_CurMoveDir at m_fCurMoveSpeed, turns and clamps the body, and tests for a fall.
 * Pointer input (OnDown/OnUp) and physics contacts (OnCollisionEnter/Exit) choose the next state
 * through SetState, which calls the matching Enter handler. Pressing drifts toward world left (-x)
 * and releasing drifts toward world back (-z); losing every road contact means Fly, and landing
 * resumes drifting. Init must load tuning from a CarDesc and build the rigidbody, trails and
 * wheels before StartPlay resets the fields and enters Move. Dying and finishing stop play, open
 * UI pages and continue through the callbacks handed to ChangeAdvScore.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Game;
using UnityEngine;

public class CarControl : MonoBehaviour
{
    /// <summary>
    /// Tuning source copied into the public fields by InitParams; it is set through Init, which
    /// must run before StartPlay.
    /// </summary>
    protected CarDesc m_Desc;

    /// <summary>
    /// Top cruise speed, read from the road table for the current map level; it is also the base
    /// for the braking rates in SubMoveSpeed.
    /// </summary>
    public float MoveSpeed;
    /// <summary>
    /// Seconds to ramp from 0 to MoveSpeed in AddMoveSpeed; with MoveSpeed 30 and the default 2/3
    /// the rate is 45 units per second squared.
    /// </summary>
    public float SpeedAddTime = 2.0f/3.0f;

    /// <summary>
    /// Seconds per radian of drift turn: SimulateDriftState turns 1/DriftControl radians per second
    /// whatever the speed, so a quarter turn takes DriftControl * pi/2 seconds (0.5 gives about
    /// 0.79 s).
    /// </summary>
    public float DriftControl;
    public float DriftSpeed = 18;
    public float SpeedAfterDriftPercent = 0.2f;
    public float DriftTime = 1.5f;

    /// <summary>
    /// Seconds SubMoveSpeed takes to brake from MoveSpeed to its target when no ForceTime is given.
    /// </summary>
    public float FlySubSpeedTime = 1.5f;
    /// <summary>
    /// Fraction of MoveSpeed that SubMoveSpeed brakes to when no ForceScale is given.
    /// </summary>
    public float FlySubSpeedScale = 1;

    /// <summary>
    /// Degrees per second for DoTurnFwd, copied into m_fCurRotationSpeed by Clear.
    /// </summary>
    public float DriftRotationSpeed = 675;
    /// <summary>
    /// Length in seconds of the yaw tween started by StartTurnFwd.
    /// </summary>
    public float TurnFwdDuration = 0.6f;
    public float TurnFwdAngleRate = 15;
    /// <summary>
    /// Extra roll in degrees that the tilt property adds while drifting; zero or less disables it.
    /// </summary>
    public float TurnTiltAngle = 0;

    protected Rigidbody m_RigidBody;

    protected Transform m_Trans;
    protected Transform m_CurRoadTrans;

    /// <summary>
    /// SetState changes this and runs the Enter handler, but Clear, DoRevive, SimulateDriftState
    /// and TestEndDrift assign it directly, and no Enter handler runs for those changes.
    /// </summary>
    protected CarState m_eState = CarState.Invalid;
    protected CarState m_eLastState = CarState.Invalid;

    /// <summary>
    /// World-space travel direction used by UpdatePosition; in Move it copies the body's forward
    /// each frame, while in a drift it is rotated on its own and the body follows by tween.
    /// </summary>
    protected Vector3 m_CurMoveDir = Vector3.forward;

    /// <summary>
    /// Kept while airborne too, so a landing in OnCollisionEnter enters DriftLeft while the pointer
    /// is held and DriftRight once it is released.
    /// </summary>
    protected bool m_IsMouseDown;

    /// <summary>
    /// Running yaw tween; it is killed before a new one starts and when SetState leaves a drift
    /// state.
    /// </summary>
    protected TweenerCore<float, float, FloatOptions> m_turnFwd;

    private float _m_fCurMoveSpeed = 0;

    private float m_fCurRotationSpeed;

    /// <summary>
    /// DoTurnFwd steps the yaw only while this is true, and clears it once m_vTargetAngle.y is
    /// reached.
    /// </summary>
    private bool m_bRotationing = false;

    /// <summary>
    /// Count of colliders the car touches. Clear sets it to 1, so the first exit with no matching
    /// enter drops it to 0 and puts the car into Fly.
    /// </summary>
    private int RoadCount;

    /// <summary>
    /// Target Euler angles for DoTurnFwd, which copies x and z outright and steps toward y.
    /// </summary>
    private Vector3 m_vTargetAngle = Vector3.zero;

    /// <summary>
    /// Seconds left before JudgeDie's next ground raycast; any frame outside Fly resets it to 1.
    /// </summary>
    private float m_fCheckDieDeltaTime = 1;
    /// <summary>
    /// Closest point on the finish collider, recorded on contact and used by EnterFinishState to
    /// aim the final slide.
    /// </summary>
    private Vector3 m_ContactPoint = Vector3.zero;

    /// <summary>
    /// Number parsed from the name of the last collider the car left; it is passed to the revive
    /// page when the car dies.
    /// </summary>
    private int m_DieGridIndex;

    private GameObject mPlayEffect;
    private List<TrailRenderer> m_trailRendererList;

    //是否是显示轨迹
    private Vector3 trailRender = new Vector3(90, 0, 0);
    /// <summary>
    /// Local rotations EnableTrailRenderer gives the trail effects: trailRender when shown, this
    /// one when hidden.
    /// </summary>
    private Vector3 trailRenderHide = new Vector3(180, 90, 0);
    /// <summary>
    /// Last value EnableTrailRenderer applied; a repeat call with the same value returns early.
    /// </summary>
    private bool m_bisShow = false;

    private int CurAIIndex;

    private int CreateAIPassRoadLength = 60;
    private float CarDisFromPlayer = 18;
    private float CarAISpeedRandomScale = 0.3f;

    //轮胎
    string[] WheelNameList = { "Wheel_FR", "Wheel_FL", "Wheel_BR", "Wheel_BL" };
    /// <summary>
    /// Wheels found by InitCarWheel; every write to m_fCurMoveSpeed forwards the new speed to each
    /// of them.
    /// </summary>
    List<CarWheel> m_ListWheel = new List<CarWheel>();

    protected virtual void Awake()
    {
        // Awake runs before Init and StartPlay, so the init helpers and every per-frame method can
        // use m_Trans.
        m_Trans = transform;
    }

    public float curRunLength
    {
        // Manhattan distance from the world origin in the XZ plane; a car at (3, y, -4) reports 7.
        get { return Math.Abs(m_Trans.position.x) + Math.Abs(m_Trans.position.z); }
    }

    public Vector3 position
    {
        get { return m_Trans.position; }
    }

    public void InitMoveSpeed()
    {
        initMoveSpeed();
    }

    /// <summary>
    /// Order matters: InitParams needs desc, StartPlay wakes the rigidbody made here, and the trail
    /// and wheel lists used during play are filled here.
    /// </summary>
    public void Init(CarDesc desc)
    {
        m_Desc = desc;

        InitParams();
        InitRigidBody();

        InitTrialEffect();
        InitCarWheel();

        CreateDriftEffect();
    }

    /// <summary>
    /// Writes Invalid into both state fields directly instead of through SetState. This also leaves
    /// Finish, which SetState refuses to leave, and runs no Enter handler.
    /// </summary>
    public void Clear()
    {
        // Goes through the property setter, so the wheels also receive the zero speed.
        m_fCurMoveSpeed = 0.0f;
        m_fCurRotationSpeed = DriftRotationSpeed;
        m_eLastState = CarState.Invalid;
        m_eState = m_eLastState;
        m_GuideSubIndex = 0;
        m_fCheckDieDeltaTime = 1;
        RoadCount = 1;
        m_DieGridIndex = 0;

        m_IsMouseDown = false;
    }

    /// <summary>
    /// GameInit.g_Init.IsPlay must already be true; otherwise SetState(Move) is ignored and the car
    /// stays Invalid with zero speed.
    /// </summary>
    public void StartPlay()
    {
        Clear();
        EnableDriftEffects(false);
        EnableTrailRenderer(true);

        SoundMgr.GetInstance().Play2DSound(AudioType.Car01, true);

        m_GuideSubIndex = 0;
        m_CurMoveDir = m_Trans.forward;

        m_bRotationing = false;
        // Clear has just set Invalid, so this is never skipped as a same-state call.
        SetState(CarState.Move);

        // EnterDieState hides the trails without updating m_bisShow, which can make the
        // EnableTrailRenderer(true) call above return early; this loop activates them regardless.
        if (m_trailRendererList != null)
        {
            // open trialeffect
            for (int i = 0; i < m_trailRendererList.Count; i++)
            {
                m_trailRendererList[i].gameObject.SetActive(true);
            }
        }

        WheelStartTurn();
        // Counters the Sleep that EnterInvalidState puts on the rigidbody.
        m_RigidBody.WakeUp();

        CarMgr.GetInstance().setFinishState(false);
    }

    public virtual bool isAI
    {
        get { return false; }
    }

    /// <summary>
    /// States in which UpdatePosition translates the car. Die and Invalid leave it in place, even
    /// while SimulateDieState is still lowering the speed.
    /// </summary>
    public bool isCanMove
    {
        get
        {
            switch (m_eState)
            {
                case CarState.Move:
                case CarState.DriftLeft:
                case CarState.DriftRight:
                case CarState.Fly:
                case CarState.Finish:
                    return true;
                default:
                    return false;
            }
        }
    }

    public bool isDie
    {
        get { return m_eState == CarState.Die; }
    }

    public bool isFly
    {
        get { return m_eState == CarState.Fly; }
    }

    public bool isDrifting
    {
        get
        {
            CarState eState = m_eState;
            return eState == CarState.DriftLeft || eState == CarState.DriftRight;
        }
    }

    /// <summary>
    /// True when the horizontal travel direction points mostly toward world left (-x); for a
    /// horizontal unit vector that means within about 26 degrees, since acos(0.9) ≈ 25.8.
    /// </summary>
    public bool isDown
    {
        get
        {
            Vector3 vDir = m_CurMoveDir;
            vDir.y = 0;

            return Vector3.Dot(vDir, Vector3.left) >= 0.9f;
        }
    }

    /// <summary>
    /// Puts the car back on the last road it touched, using NewMapRoad's position and forward. It
    /// does nothing when no road is recorded or the returned forward is zero.
    /// </summary>
    public void DoRevive()
    {
        if (m_CurRoadTrans == null)
        {
            return;
        }

        Vector3 vPos, vFwd;
        NewMapRoad.Inst().FindPosAndFwd(m_CurRoadTrans, out vPos, out vFwd);

        if (vFwd != Vector3.zero)
        {
            // Sets Invalid without EnterInvalidState, so speed and rigidbody sleep are left as
            // they were, and UpdatePosition does not move the car until its state changes again.
            m_eLastState = CarState.Invalid;
            m_eState = m_eLastState;
            m_Trans.position = vPos;
            m_Trans.forward = vFwd;
            gameObject.SetActive(true);
            CameraMgr.g_Init.UpdatePos();
            PageMgr.ShowPage<UICountDown>();
        }
    }

    /// <summary>
    /// States in which CorrectRotation clamps pitch and roll; drifting, dying and finishing stay
    /// unclamped.
    /// </summary>
    private bool isCanCorrectRotation
    {
        get
        {
            CarState eState = m_eState;
            return eState == CarState.Fly || eState == CarState.Move;
        }
    }

    private bool isCanCheckDie
    {
        get { return m_eState == CarState.Fly; }
    }

    private bool isCanTurnFwd
    {
        get
        {
            CarState eState = m_eState;
            return eState != CarState.Invalid && eState != CarState.Die;
        }
    }

    public bool isFinish
    {
        get { return m_eState == CarState.Finish; }
    }

    //匀速
    private float m_fCurMoveSpeed
    {
        get { return _m_fCurMoveSpeed; }
        // Every assignment, including the per-frame += in AddMoveSpeed, pushes the new speed to
        // all wheels through WhellUpdate.
        set
        {
            _m_fCurMoveSpeed = value;
            WhellUpdate();
        }
    }

    // mouse down
    public void OnDown()
    {
        // Ignored after finishing or dying. In the air it only turns the body toward world left
        // and leaves state and travel direction alone; on the ground it starts the leftward drift.
        if (isFinish || isDie)
        {
            return;
        }

        if (isFly)
        {
            StartTurnFwd(Vector3.back, Vector3.left);
        }
        else
        {
            SetState(CarState.DriftLeft);
        }

        m_IsMouseDown = true;
    }

    /// <summary>
    /// 手指离开
    /// </summary>
    public void OnUp()
    {
        if (isFinish || isDie)
        {
            return;
        }

        // Mirror of OnDown: in the air the body turns back toward world back (-z), and on the
        // ground the drift toward world back starts.
        if (isFly)
        {
            StartTurnFwd(Vector3.left, Vector3.back);
        }
        else
        {
            SetState(CarState.DriftRight);
        }

        m_IsMouseDown = false;
    }

    // change state
    public void SetState(CarState eState)
    {
        // Every transition is dropped while play is inactive. EnterDieState clears IsPlay, so
        // later calls do nothing until it is set again.
        if (!GameInit.g_Init.IsPlay)
        {
            return;
        }

        // Re-entering the current state is skipped, and once in Finish no transition through
        // SetState happens.
        if (m_eState == eState || m_eState == CarState.Finish)
        {
            return;
        }

        // Leaving a drift kills its yaw tween, so the tween stops turning the body in the new
        // state.
        if (m_eState == CarState.DriftLeft || m_eState == CarState.DriftRight)
        {
            StopTurnFwd();
        }

        m_eLastState = m_eState;
        m_eState = eState;
        ExecuteState();
    }

    /// <summary>
    /// Runs the newly set state's Enter handler once per transition; per-frame work happens in
    /// Simulate.
    /// </summary>
    private void ExecuteState()
    {
        switch (m_eState)
        {
            case CarState.Invalid:
                EnterInvalidState();
                break;
            case CarState.Move:
                EnterMoveState();
                break;
            case CarState.DriftLeft:
                EnterDriftLeftState();
                break;
            case CarState.DriftRight:
                EnterDriftRightState();
                break;
            case CarState.Fly:
                EnterFlyState();
                break;
            case CarState.Die:
                EnterDieState();
                break;
            case CarState.Finish:
                EnterFinishState();
                break;
        }
    }

    // update
    protected virtual void Simulate(float fDeltaTime)
    {
        // Per frame, the state's own step updates speed and direction first. UpdatePosition then
        // moves by them, the body is turned and clamped, and the fall test runs last on the new
        // position.
        switch (m_eState)
        {
            case CarState.Move:
                SimulateMoveState(fDeltaTime);
                break;
            case CarState.DriftLeft:
                // SimulateDriftState takes the turn sign from m_eState, not from the direction
                // passed here.
                SimulateDriftState(Vector3.back, fDeltaTime);
                break;
            case CarState.DriftRight:
                SimulateDriftState(Vector3.left, fDeltaTime);
                break;
            case CarState.Fly:
                SimulateFlyState(fDeltaTime);
                break;
            case CarState.Die:
                SimulateDieState(fDeltaTime);
                break;
            case CarState.Finish:
                SimulateFinishState(fDeltaTime);
                break;
        }

        UpdatePosition(fDeltaTime);
        DoTurnFwd(fDeltaTime);
        CorrectRotation();
        CheckDie(fDeltaTime);
    }

    /// <summary>
    /// Snaps yaw to exactly 180 or 270 degrees, whichever of world back or left the body faces
    /// more, so the straight run starts axis-aligned.
    /// </summary>
    protected virtual void EnterMoveState()
    {
        EnableDriftEffects(false);
        CorrectRotationY();
    }

    protected virtual void SimulateMoveState(float fDeltaTime)
    {
        EnableDriftEffects(false);
        AddMoveSpeed(fDeltaTime);

        // In Move the travel direction follows whatever way the body faces.
        m_CurMoveDir = m_Trans.forward;
    }

    protected virtual void EnterDriftLeftState()
    {
        SetDriftParams(Vector3.back, Vector3.left);
    }

    protected virtual void EnterDriftRightState()
    {
        SetDriftParams(Vector3.left, Vector3.back);
    }

    /// <summary>
    /// TestEndDrift may already switch to Move if the direction is past the target axis. Effects
    /// and sound start only while more than 0.05 of the turn remains, but the yaw tween starts
    /// either way.
    /// </summary>
    private void SetDriftParams(Vector3 vFromDir, Vector3 vTargetDir)
    {
        if (TestEndDrift() == false)
        {
            EnableDriftEffects(true);
            SoundMgr.GetInstance().Play2DSound(AudioType.Drift01);
        }

        StartTurnFwd(vFromDir, vTargetDir);
    }

    protected virtual void SimulateDriftState(Vector3 vFromDir, float fDeltaTime)
    {
        // At zero speed fCurrentCircleLength would be 0 and the turn 0/0, so the car drops to Move
        // instead, with no Enter handler.
        if (m_fCurMoveSpeed == 0.0f)
        {
            m_eState = CarState.Move;
            return;
        }

        // The turn is speed*dt / (speed*DriftControl) = dt/DriftControl, so speed cancels;
        // DriftControl 0.5 and dt 0.02 turn 0.04 rad per frame.
        float dis = m_fCurMoveSpeed * fDeltaTime;
        float fCurrentCircleLength = m_fCurMoveSpeed * DriftControl;

        // A negative angle turns back (0,0,-1) toward left (-1,0,0) for DriftLeft; a positive
        // angle turns left toward back for DriftRight.
        float fRot = ((m_eState != CarState.DriftLeft) ? 1 : -1) * dis / fCurrentCircleLength;

        m_CurMoveDir = RotateByY(m_CurMoveDir, fRot);

        TestEndDrift();
    }

    /// <summary>
    /// Ends a drift by writing Move directly once the direction crosses the target axis: z reaching
    /// 0 or more for DriftLeft, x for DriftRight. It returns false only while that component is
    /// still at or below -0.05, and true otherwise, including in any other state.
    /// </summary>
    private bool TestEndDrift()
    {
        float fTargetValue = 0;
        if (m_eState == CarState.DriftLeft)
        {
            if (m_CurMoveDir.z < fTargetValue)
            {
                return fTargetValue - m_CurMoveDir.z < 0.05f;
            }
            else
            {
                // Falls through to the DriftRight test, which no longer matches, so the method
                // returns true.
                m_eState = CarState.Move;
            }
        }
        if (m_eState == CarState.DriftRight)
        {
            if (m_CurMoveDir.x < fTargetValue)
            {
                return fTargetValue - m_CurMoveDir.x < 0.05f;
            }
            else
            {
                m_eState = CarState.Move;
            }
        }

        return true;
    }

    //x,z 平面上的旋转
    private static Vector3 RotateByY(Vector3 p, float radian)
    {
        // 2D rotation of (x, z) by radian with y untouched; rotating back (0,0,-1) by -0.1 gives
        // about (-0.0998, 0, -0.995).
        float newX, newZ;
        float cos = (float) Math.Cos(radian);
        float sin = (float) Math.Sin(radian);

        newX = p.x * cos - p.z * sin;
        newZ = p.x * sin + p.z * cos;

        p.x = newX;
        p.z = newZ;

        return p;
    }

    protected virtual void EnterFlyState()
    {
        // Drops the vertical part so the scripted motion in the air stays horizontal.
        m_CurMoveDir.y = 0;
        EnableDriftEffects(false);
    }

    /// <summary>
    /// Speed and direction hold in the air; only the shared steps in Simulate run.
    /// </summary>
    protected virtual void SimulateFlyState(float fDeltaTime)
    {
    }

    protected virtual void EnterDieState()
    {
        // Clearing IsPlay first makes SetState and the collision callbacks ignore everything until
        // play restarts.
        GameInit.g_Init.IsPlay = false;
        SoundMgr.GetInstance().StopSound(AudioType.Car01);
        SoundMgr.GetInstance().Play2DSound(AudioType.Lose01);
        FogMgr.GetInstance().CloseFog();

        if (m_trailRendererList != null)
        {
            // close trialeffect
            for (int i = 0; i < m_trailRendererList.Count; i++)
            {
                m_trailRendererList[i].gameObject.SetActive(false);
            }
        }

        // Only the player is offered a revive, and only when both the map level and the run
        // progress reach their GameDefine thresholds; otherwise ContinueDie books the loss at
        // once.
        if (!isAI)
        {
            if (Global.gPlayerData.iMapLevel >= GameDefine.Resurgence_Start_Level && CarMgr.GetInstance().getcurProgress() >= GameDefine.Resurgence_Start_Rate)
            {
                PageMgr.ShowPage<UIResurgence>(m_DieGridIndex);
            }
            else
            {
                ContinueDie();
            }
        }

        WheelStopTurn();
        CloseGuidePanel();
        PageMgr.ClosePage<UIProgress>();
    }

    /// <summary>
    /// Counts the failure, then hands onDieAdColse to ChangeAdvScore as the callback that finishes
    /// the loss flow.
    /// </summary>
    public void ContinueDie()
    {
        Global.gPlayerData.MapFailCount++;
        Global.gPlayerData.ChangeAdvScore(1, onDieAdColse);
    }

    protected virtual void SimulateDieState(float fDeltaTime)
    {
        // Die brakes to zero over FlySubSpeedTime (the car's flyTime); Finish brakes over one second.
        SubMoveSpeed(fDeltaTime, 0.0f, -1);
    }

    protected virtual void EnterFinishState()
    {
        FogMgr.GetInstance().CloseFog();
        EnableDriftEffects(false);

        Vector3 from = m_Trans.forward;
        // Flat vector from the car to the contact point. The body turns to face its opposite while
        // the car travels along it, and since it is not normalized its length multiplies
        // UpdatePosition's per-frame distance.
        Vector3 to = (m_ContactPoint - m_Trans.position);
        to.y = 0;

        StartTurnFwd(from, -to);

        // At MoveSpeed 30, any speed up to 15 is raised to 30; SimulateFinishState then brakes it
        // to 0 over one second.
        if (m_fCurMoveSpeed <= MoveSpeed * 0.5f)
        {
            m_fCurMoveSpeed = MoveSpeed;
        }

        m_CurMoveDir = to;
        SoundMgr.GetInstance().StopSound(AudioType.Car01);
        SoundMgr.GetInstance().Play2DSound(AudioType.Drift01);

        // Test mode rebuilds level 0 with a new car. Destroy takes effect at the end of the frame,
        // so the rest of this method still runs, and any coroutine started below stops with the
        // object.
        if (GameInit.g_Init.isTest)
        {
            Destroy(gameObject);
            NewMapRoad.Inst().CreateMap(0);
            CarMgr.GetInstance().CreateAICar(NewMapRoad.Inst().GetOriginVector(),false, true);
            GameInit.g_Init.IsPlay = true;
            Global.gPlayerData.iMapLevel++;
            EventManager.Trigger(EventEnum.ChangeLevel);
        }

        if (!isAI)
        {
            StartCoroutine(DelayShowPanel());
        }

        // Marking the guide Complete in the same step keeps JudgeShowGuidePanel from calling the
        // now-null GuideMgr.Second.
        if (Global.gPlayerData.iGuideId == GuideEnum.Guide02)
        {
            PageMgr.ClosePage<UIGuide>();
            Global.gPlayerData.iGuideId = GuideEnum.Complete;
            GuideMgr.Second = null;
        }

        WheelStopTurn();

        if (Global.gPlayerData.MapFailCount > 0)
        {
            Global.gPlayerData.MapFailCount = 0;
        }

        CarMgr.GetInstance().setFinishState(true);
    }

    protected virtual void SimulateFinishState(float fDeltaTime)
    {
        SubMoveSpeed(fDeltaTime, 0.0f, 1);
    }

    protected virtual void EnterInvalidState()
    {
        // Also zeroes the wheel speed through the property setter; StartPlay wakes the rigidbody
        // again.
        m_fCurMoveSpeed = 0.0f;
        m_RigidBody.Sleep();
    }

    // update position by m_CurMoveDir
    private void UpdatePosition(float fDeltaTime)
    {
        if (!isCanMove)
        {
            return;
        }

        //匀速
        float fDistance = m_fCurMoveSpeed * fDeltaTime;
        // Moves by direction * speed * dt in world space; at speed 30 and dt 0.02 a unit direction
        // moves 0.6 units per frame.
        m_Trans.Translate(m_CurMoveDir * fDistance, Space.World);
    }

    /// <summary>
    /// Ramps linearly and clamps at MoveSpeed, so a speed already above MoveSpeed is cut down to it
    /// in one step.
    /// </summary>
    private void AddMoveSpeed(float fDeltaTime)
    {
        if (m_fCurMoveSpeed < MoveSpeed)
        {
            m_fCurMoveSpeed += MoveSpeed / SpeedAddTime * fDeltaTime;
        }

        if (m_fCurMoveSpeed > MoveSpeed)
        {
            m_fCurMoveSpeed = MoveSpeed;
        }
    }

    /// <summary>
    /// Brakes linearly toward MoveSpeed * scale over the given time, then clamps from below, so a
    /// speed already under the target is raised to it. Negative arguments fall back to
    /// FlySubSpeedScale and FlySubSpeedTime; MoveSpeed 30, ForceScale 0, ForceTime 1 and dt 0.02
    /// remove 0.6 per frame.
    /// </summary>
    private void SubMoveSpeed(float fDeltaTime, float ForceScale = -1, float ForceTime = -1)
    {
        float fTargetValue = MoveSpeed * FlySubSpeedScale;
        if (ForceScale >= 0)
        {
            fTargetValue = MoveSpeed * ForceScale;
        }

        float fDis = (MoveSpeed - fTargetValue) / FlySubSpeedTime * fDeltaTime;
        if (ForceTime >= 0)
        {
            fDis = (MoveSpeed - fTargetValue) / ForceTime * fDeltaTime;
        }

        if (m_fCurMoveSpeed > fTargetValue)
        {
            m_fCurMoveSpeed -= fDis;
        }

        if (m_fCurMoveSpeed < fTargetValue)
        {
            m_fCurMoveSpeed = fTargetValue;
        }
    }

    /// <summary>
    /// Roll written by the yaw tween: while drifting it is the current z angle plus TurnTiltAngle,
    /// so each tween update adds the angle again; otherwise it is the current z angle.
    /// </summary>
    private float tilt
    {
        get
        {
            float result;
            if (TurnTiltAngle > 0)
            {
                result = m_eState == CarState.DriftLeft
                    ? TurnTiltAngle
                    : (m_eState == CarState.DriftRight ? TurnTiltAngle : 0);
                result += m_Trans.eulerAngles.z;
            }
            else
            {
                result = m_Trans.eulerAngles.z;
            }
            return result;
        }
    }

    private void StopTurnFwd()
    {
        if (m_turnFwd != null)
        {
            m_turnFwd.Kill(false);
        }
    }

    /// <summary>
    /// Tweens a local copy of the current yaw linearly to the yaw of vTargetDir over
    /// TurnFwdDuration and writes it, with tilt as roll, into the transform on each update. Only
    /// vTargetDir sets the end angle.
    /// </summary>
    private void StartTurnFwd(Vector3 vFromDir, Vector3 vTargetDir)
    {
        StopTurnFwd();

        // The tween interpolates the raw Euler number, so a start of 180 and an end of 270 pass
        // through 225 halfway.
        float curV = m_Trans.eulerAngles.y;

        m_turnFwd = DOTween.To(() => curV, v => curV = v, ExtendTool.ForwardToAngle(vTargetDir).y, TurnFwdDuration)
            .SetEase(Ease.Linear, TurnFwdAngleRate)
            .OnUpdate(() =>
            {
                Vector3 vNewAngle = m_Trans.eulerAngles;
                vNewAngle.y = curV;
                vNewAngle.z = tilt;
                m_Trans.eulerAngles = vNewAngle;
            });
    }

    /// <summary>
    /// Steps yaw toward m_vTargetAngle.y at m_fCurRotationSpeed degrees per second and snaps when
    /// within one step; at 675 and dt 0.02 the step is 13.5, so a 10-degree gap closes in one
    /// frame.
    /// </summary>
    private void DoTurnFwd(float fDeltaTime)
    {
        if (!isCanTurnFwd)
        {
            return;
        }

        if (!m_bRotationing)
        {
            return;
        }

        bool isEnd = false;

        Vector3 angle = m_Trans.eulerAngles;
        float step = m_fCurRotationSpeed * fDeltaTime;

        if (Mathf.Abs(m_vTargetAngle.y - angle.y) <= Mathf.Abs(step))
        {
            angle.y = m_vTargetAngle.y;
            isEnd = true;
        }
        else
        {
            // Plain comparison of Euler values picks the direction, so the step moves the number
            // up or down, not along the shorter way round.
            angle.y += angle.y <= m_vTargetAngle.y ? step : -step;
        }

        angle.x = m_vTargetAngle.x;
        angle.z = m_vTargetAngle.z;

        m_Trans.eulerAngles = angle;
        m_bRotationing = !isEnd;
    }

    private void ResetCheckDieTime()
    {
        m_fCheckDieDeltaTime = 1;
    }

    private void CheckDie(float fDeltaTime)
    {
        if (JudgeDie(fDeltaTime))
        {
            SetState(CarState.Die);
        }
    }

    /// <summary>
    /// Only in Fly, counts the timer down; once it is no longer positive, it resets it to 1 and
    /// casts a 6-unit ray down against the Road layer, and no hit means death. At dt 0.02 the first
    /// cast comes about 51 frames after take-off, then about once a second.
    /// </summary>
    private bool JudgeDie(float fDeltaTime)
    {
        if (!isCanCheckDie)
        {
            ResetCheckDieTime();
            return false;
        }

        if (m_fCheckDieDeltaTime > 0)
        {
            m_fCheckDieDeltaTime -= fDeltaTime;
            return false;
        }

        ResetCheckDieTime();

        Vector3 vStart = new Vector3(transform.position.x, transform.position.y + 0.1f,
            transform.position.z);
        Ray ray = new Ray(vStart, Vector3.down);
        RaycastHit hit;

        return Physics.Raycast(ray, out hit, 6, LayerMask.GetMask("Road")) == false;
    }

    protected virtual void Update()
    {
        Simulate(Time.deltaTime);
        JudgeShowGuidePanel();
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        if (!GameInit.g_Init.IsPlay)
        {
            return;
        }

        // Every contact updates the road DoRevive respawns on, including finish and stop objects.
        m_CurRoadTrans = collision.transform;

        // A count of 0 or less means the car was airborne, so this contact is a landing and starts
        // a drift. The finish check below therefore only runs when the car was already touching
        // something.
        if (RoadCount <= 0)
        {
            if (m_IsMouseDown)
            {
                SetState(CarState.DriftLeft);
            }
            else
            {
                SetState(CarState.DriftRight);
            }
        }
        else if (collision.gameObject.name.Contains("zhongdian"))
        {
            // Recorded before SetState, because EnterFinishState aims from this point.
            m_ContactPoint = collision.collider.ClosestPoint(m_Trans.position);
            SetState(CarState.Finish);
        }

        // Stop objects zero the speed in any state; Move ramps back up from the next frame, and a
        // drift drops to Move on its next step.
        if (collision.gameObject.name.Contains("Stop"))
        {
            m_fCurMoveSpeed = 0;
        }

        RoadCount++;
        EnableTrailRenderer(RoadCount > 0);
    }

    protected virtual void OnCollisionExit(Collision collision)
    {
        if (!GameInit.g_Init.IsPlay)
        {
            return;
        }

        RoadCount--;
        // Losing the last contact starts Fly unless the car has finished; Fly also enables the
        // fall raycast in JudgeDie.
        if (RoadCount <= 0 && !isFinish)
        {
            SetState(CarState.Fly);
        }

        EnableTrailRenderer(RoadCount > 0);

        // A collider named as a plain integer records that number for the revive page; other names
        // leave the previous index.
        int index = 0;
        if (int.TryParse(collision.gameObject.name, out index))
        {
            m_DieGridIndex = index;
        }
    }

    protected virtual void OnTriggerEnter(Collider collider)
    {
    }

    /// <summary>
    /// Trigger objects whose name contains scheduleMesh are destroyed once the car passes out of
    /// them.
    /// </summary>
    protected virtual void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.name.Contains("scheduleMesh"))
        {
            Destroy(collider.gameObject);
            return;
        }
    }

    private void CheckToAddAI()
    {
    }

    /// <summary>
    /// Copies per-car tuning from m_Desc; MoveSpeed comes from the road table instead.
    /// </summary>
    private void InitParams()
    {
        initMoveSpeed();
        SpeedAfterDriftPercent = m_Desc.driftSpeed_percentage;
        FlySubSpeedTime = m_Desc.flyTime;
        FlySubSpeedScale = m_Desc.flyScale;

        DriftControl = m_Desc.control;
        TurnFwdDuration = m_Desc.turnFwdDuration;
        TurnFwdAngleRate = m_Desc.turnFwdAngleRate;
        TurnTiltAngle = m_Desc.turnTiltAngle;
    }

    private void initMoveSpeed()
    {
        int iMapLevel = Global.gPlayerData.iMapLevel;
        MoveSpeed = TableMgr.GetInstance().GetRoadDesc(iMapLevel).speedmax;
    }

    private void InitRigidBody()
    {
        m_RigidBody = gameObject.AddMissingComponent<Rigidbody>();
        m_RigidBody.drag = 0;
        m_RigidBody.angularDrag = 0;
        // Continuous dynamic detection keeps a fast car from passing through thin colliders
        // between physics steps.
        m_RigidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        // Physics may pitch and roll the car but never yaw it; yaw comes only from this script's
        // tweens and snaps.
        m_RigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
        m_RigidBody.mass = m_Desc.mass;
    }

    /// <summary>
    /// Keeps pitch within ±fMaxRotationX and roll within ±fMaxRotationZ, using the signed angles
    /// from ExtendTool.AngleBetween180 and rotating back only by the excess; pitch 25 with limit 20
    /// gives fDeltaX -5.
    /// </summary>
    private void CorrectRotation()
    {
        if (!isCanCorrectRotation)
        {
            return;
        }

        Vector3 vRotation = ExtendTool.AngleBetween180(m_Trans.eulerAngles);
        float fDeltaX = 0;
        float fDeltaZ = 0;

        if (vRotation.x > fMaxRotationX)
        {
            fDeltaX =  fMaxRotationX - vRotation.x;
        }
        else if(vRotation.x < -fMaxRotationX)
        {
            fDeltaX = -fMaxRotationX - vRotation.x;
        }

        if (vRotation.z > fMaxRotationZ)
        {
            fDeltaZ = fMaxRotationZ - vRotation.z;
        }
        else if (vRotation.z < -fMaxRotationZ)
        {
            fDeltaZ = -fMaxRotationZ - vRotation.z;
        }
        
        if (fDeltaX != 0 || fDeltaZ != 0)
        {
            // Transform.Rotate without a Space argument works in local space and applies z, then
            // x, then y.
            m_Trans.Rotate(fDeltaX, 0, fDeltaZ);
        }
    }

    /// <summary>
    /// Yaw 270 faces world left (-x) and 180 faces world back (-z); the larger dot product with the
    /// body's forward picks which.
    /// </summary>
    private void CorrectRotationY()
    {
        float fDotBack = Vector3.Dot(m_Trans.forward, Vector3.back);
        float fDotLeft = Vector3.Dot(m_Trans.forward, Vector3.left);

        Vector3 angle = m_Trans.eulerAngles;
        if (fDotBack < fDotLeft)
        {
            angle.y = 270;
        }
        else
        {
            angle.y = 180;
        }

        m_Trans.eulerAngles = angle;
    }

    /// <summary>
    /// Loads the drift effect hidden and parents it 1.2 units behind the car's centre, aligned with
    /// the car.
    /// </summary>
    private void CreateDriftEffect()
    {
        GameObject tuoWei = ResourceMgr.LoadEffect("TX_TuoWei_1");
        tuoWei.SetActive(false);

        tuoWei.transform.SetParent(transform);
        tuoWei.transform.localPosition = new Vector3(0.0f, 0.0f, -1.2f);
        tuoWei.transform.localRotation = Quaternion.identity;

        mPlayEffect = tuoWei;
    }

    private void EnableDriftEffects(bool enable)
    {
        if (mPlayEffect != null)
        {
            mPlayEffect.SetActive(enable);
        }
    }

    /// <summary>
    /// Attaches one trail under each child named Wheel_BL_R or Wheel_BR_L, zeroing that child's
    /// rotation first so the effect's (90, 0, 0) local rotation, the same as trailRender, is taken
    /// relative to it.
    /// </summary>
    private void InitTrialEffect()
    {
        m_trailRendererList = new List<TrailRenderer>();
        var list = m_Trans.GetComponentsInChildren<Transform>();
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i].name == "Wheel_BL_R" || list[i].name == "Wheel_BR_L")
            {
                list[i].localEulerAngles = new Vector3(0, 0, 0);
                GameObject effect = ResourceMgr.LoadEffect("TrialEffect");

                m_trailRendererList.Add(effect.GetComponent<TrailRenderer>());
                effect.transform.SetParent(list[i].transform);
                effect.transform.localPosition = Vector3.zero;
                effect.transform.localEulerAngles = new Vector3(90, 0, 0);
            }
        }
    }

    /// <summary>
    /// 是否是显示轨迹
    /// </summary>
    /// <param name="isShow"></param>
    private void EnableTrailRenderer(bool isShow)
    {
        if (m_bisShow == isShow)
            return;

        m_bisShow = isShow;

        if (m_trailRendererList == null)
            return;

        for (int i = 0; i < m_trailRendererList.Count; i++)
        {
            m_trailRendererList[i].gameObject.SetActive(isShow);
            if (isShow)
            {
                m_trailRendererList[i].transform.localEulerAngles = trailRender;
            }
            else
            {
                m_trailRendererList[i].transform.localEulerAngles = trailRenderHide;
            }
        }
    }

    #region CarWheel

    //init
    private void InitCarWheel()
    {
        // For each wheel name, takes the first matching transform under the car (the car itself
        // included), attaches a CarWheel through AddMissingComponent and starts it at the current
        // speed; a name with no match gets no wheel.
        foreach (var sName in WheelNameList)
        {
            foreach (Transform tfTran in m_Trans.GetComponentsInChildren<Transform>())
            {
                if (tfTran.name == sName)
                {
                    if (tfTran != null)
                    {
                        CarWheelType wheelType = CarWheelType.Left;

                        // Any name containing R counts as a right wheel (Wheel_FR and Wheel_BR).
                        if (tfTran.name.Contains("R"))
                        {
                            wheelType = CarWheelType.Right;
                        }

                        CarWheel wheel = tfTran.gameObject.AddMissingComponent<CarWheel>();
                        wheel.Init(m_fCurMoveSpeed, wheelType);

                        m_ListWheel.Add(wheel);
                    }

                    // Stops at the first match, so a second child with the same name gets no wheel
                    // component.
                    break;
                }
            }
        }
    }

    private void WhellUpdate()
    {
        foreach (CarWheel item in m_ListWheel)
        {
            item.UpdateSpeed(m_fCurMoveSpeed);
        }
    }

    private void WheelStartTurn()
    {
        foreach (CarWheel item in m_ListWheel)
        {
            item.StartTurn();
        }
    }

    private void WheelStopTurn()
    {
        foreach (CarWheel item in m_ListWheel)
        {
            item.StopTurn();
        }
    }

    #endregion

    /// <summary>
    /// Callback passed to ChangeAdvScore after a win: closes the fight page, shows the end page
    /// with true, stops the engine loop and records the level completion.
    /// </summary>
    private void onAdColse()
    {
        PageMgr.ClosePage<UIFight>();
        PageMgr.ShowPage<UIGameEnd>(true);
        if (GameInit.g_Init.isTest)
        {
            Destroy(gameObject);
        }

        SoundMgr.GetInstance().StopSound(AudioType.Car01);
        Global.gPlayerData.ChangeMapLevelComplete();
    }


    /// <summary>
    /// Callback passed to ChangeAdvScore after a loss: hides the car and records completion; during
    /// Guide02 it puts the car back at its start and shows the guide fight page instead of the end
    /// page.
    /// </summary>
    private void onDieAdColse()
    {
        gameObject.SetActive(false);
        PageMgr.ClosePage<UIFight>();
        Global.gPlayerData.ChangeMapLevelComplete();
        if (Global.gPlayerData.iGuideId == GuideEnum.Guide02)
        {
            Clear();
            CarMgr.GetInstance().ResetPosCar();
            CameraMgr.g_Init.ChangeRunPos();
            GameInit.g_Init.IsPlay = false;
            PageMgr.ShowPage<UIGuideFight>();
        }
        else
        {
            PageMgr.ShowPage<UIGameEnd>(false);
        }
        SetState(CarState.Invalid);
    }

    //延迟显示界面 finish
    private IEnumerator DelayShowPanel()
    {
        // Waits one second, then plays the finish effect and the victory sound and re-enables UI
        // input; after Victory_Page_Duration more seconds DelayShowEffect settles the win. The
        // coroutine stops if the car is destroyed or deactivated first.
        yield return new WaitForSeconds(1);
        NewMapRoad.Inst().PlayFinishEffect();
        SoundMgr.GetInstance().Play2DSound(AudioType.Victory01);

        UIRoot.Instance.EnableEventSystem(true);
        UIRoot.Instance.EnableUICamera(true);

        yield return new WaitForSeconds(GameDefine.Victory_Page_Duration);
        DelayShowEffect();
    }

    //eff
    private void DelayShowEffect()
    {
        if (!isAI)
        {
            Global.gPlayerData.ChangeAdvScore(5, onAdColse);
        }
    }

    private void JudgeShowGuidePanel()
    {
        if (Global.gPlayerData.iGuideId == GuideEnum.Guide02)
        {
            if (isDie)
            {
                return;
            }

            // Each waypoint fires once: within 12 units of point m_GuideSubIndex, GuideMgr.Second
            // gets true for even indices and false for odd ones, and the index advances. A zero
            // vector from GetNextAutoPoint means no point remains.
            Vector3 vPos = NewMapRoad.Inst().GetNextAutoPoint(m_GuideSubIndex);
            if (vPos == Vector3.zero)
            {
                return;
            }

            float disPlayer = Vector3.Distance(m_Trans.position, vPos);
            if (disPlayer <= 12)
            {
                bool isLeft = (m_GuideSubIndex) % 2 == 0;
                GuideMgr.Second(isLeft);
                m_GuideSubIndex++;
            }
        }
    }

    private void CloseGuidePanel()
    {
        if (Global.gPlayerData.iGuideId == GuideEnum.Guide02)
        {
            if (UIGuide.instance != null)
            {
                UIGuide.instance.SetPosition(false);
            }
        }
    }

    /// <summary>
    /// Pitch and roll limits in degrees for CorrectRotation.
    /// </summary>
    private float fMaxRotationX = 20;
    private float fMaxRotationZ = 10;
    /// <summary>
    /// Index of the next guide waypoint; Clear and StartPlay reset it to 0.
    /// </summary>
    private int m_GuideSubIndex;
}
