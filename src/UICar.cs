/*
 * Shows a 3D car preview under this object, spins it about its vertical axis every frame, and
 * plays light effects by the car's current angle. ShowCarModel turns the object on and calls
 * LoadCarModel. LoadCarModel replaces the previous model, places it, finds the light anchors by
 * child name and starts the effects that run for the life of the model. Each Update turns the
 * model, UpdateCarRotation maps its yaw to a LightState, and ChangeState plays the matching front
 * or back light effect only when the state differs from the last one.
 */
using UnityEngine;
using Game;

public class UICar : MonoBehaviour
{
    /// <summary>
    /// Instance of the current preview, replaced on every LoadCarModel; while it is null,
    /// UpdateCarRotation does nothing.
    /// </summary>
    private GameObject m_CarModel;
    /// <summary>
    /// Degrees per second; it stays 0 until LoadCarModel sets it.
    /// </summary>
    private float rotationSpeed;
    /// <summary>
    /// One state per yaw sector of the spinning model; None is only the starting value of both
    /// state fields.
    /// </summary>
    private enum LightState
	{
		None,
		LightStart,
		LightLoop,
		LightEnd,
		LightBackStart,
		LightBackLoop,
		LightBackEnd,
	};
    private Transform Light_R = null;
    private Transform Light_L = null;
    private Transform Light_Back_R = null;
    private Transform Light_Back_L = null;

    private PlayEffect Light_R_Eff = null;
    private PlayEffect Light_L_Eff = null;
    private PlayEffect Light_bR_Eff = null;
    private PlayEffect Light_bL_Eff = null;

    private LightState m_CurLightState = LightState.None;
    private LightState m_LastLightState = LightState.None;
    /// <summary>
    /// Duration of the start and end effects; at 24°/s each 24° start or end sector also lasts 1 s.
    /// </summary>
    private float startShowTotalTime = 1f;

    void Update()
    {
        UpdateCarRotation(Time.deltaTime);
    }

    /// <summary>
    /// The preview model is parented directly under this component's own transform.
    /// </summary>
    private Transform m_CarRoot { get { return transform; } }

    public void ShowCarModel()
    {
        gameObject.SetActive(true);
        LoadCarModel();
    }

    private void LoadCarModel()
    {
        rotationSpeed = 24;
        int id = DataMgr.Ins.GetCarAttribute().GetCarModelId();
        // Destroys the previous preview so only one model sits under the root when cars are
        // switched.
        if (m_CarModel != null)
        {
            Destroy(m_CarModel);
            m_CarModel = null;
        }
        CarDesc desc = TableMgr.GetInstance().GetCarDescByIconId(id);
        m_CarModel = ResourceMgr.LoadCar(desc.model);
        m_CarModel.transform.SetParent(m_CarRoot.transform);
        m_CarModel.ChangeLayer(LayerMask.NameToLayer("UI"));
        m_CarModel.transform.localPosition = Vector3.zero;
        // uiScale is doubled on each axis, e.g. a uiScale of 0.5 gives a local scale of (1, 1, 1).
        m_CarModel.transform.localScale = new Vector3(desc.uiScale, desc.uiScale, desc.uiScale) * 2f;
        // Yaw 270 is the top edge of the LightStart sector, so the first turn after loading
        // normally starts the front lights.
        m_CarModel.transform.localEulerAngles = new Vector3(0, 270f, 0);

        // The anchor fields are not cleared before this scan, so a name missing from the new model
        // keeps its old reference; unmatched names are ignored.
        Transform[] info = m_CarModel.GetComponentsInChildren<Transform>();
        for (int i = 0; i < info.Length; i++)
        {
            if (info[i].name == "Light_R")
            {
                Light_R = info[i];
            }
            else if (info[i].name == "Light_L")
            {
                Light_L = info[i];
            }
            else if (info[i].name == "Light_R_back")
            {
                Light_Back_R = info[i];
            }
            else if (info[i].name == "Light_L_back")
            {
                Light_Back_L = info[i];
            }
            else if (info[i].name == "texiaoguadian")
            {
                // A duration of -1 is passed for these effects, and they are attached once per
                // load, unlike the light effects, which are replayed for each sector.
                PlayEffect.PlayGameEffect("car_weiqi", new Vector3(0f, 0f, 0f), Vector3.forward, info[i].gameObject, -1f, null);
            }
            else if (info[i].name == "Jingdeng_Top")
            {
                PlayEffect.PlayGameEffect("car_040_jingdeng", new Vector3(0f, 0f, 0f), Vector3.forward, info[i].gameObject, -1f, null);
            }

        }
    }

    /// <summary>
    /// Sectors run from 270 downward because the yaw shrinks: [246,270] start, [114,246) loop,
    /// [90,114) end, [66,90) back start, [0,66) plus [294,360] back loop, (270,294) back end.
    /// </summary>
    private void UpdateCarRotation(float deltaTime)
    {
        if (m_CarModel != null)
        {
            // The negative step lowers the yaw by 24° each second, and localEulerAngles wraps it
            // from 0 to just under 360.
            m_CarModel.transform.Rotate(0f, -rotationSpeed * deltaTime, 0f);
            float curAngleY = m_CarModel.transform.localEulerAngles.y;
            if (curAngleY <= 270 && curAngleY >= 246)
            {
                ChangeState(LightState.LightStart);
            }
            else if (curAngleY < 246 && curAngleY >= 114)
            {
                ChangeState(LightState.LightLoop);
            }
            else if (curAngleY < 114 && curAngleY >= 90)
            {
                ChangeState(LightState.LightEnd);
            }
            else if (curAngleY < 90 && curAngleY >= 66)
            {
                ChangeState(LightState.LightBackStart);
            }
            else if ((curAngleY < 66 && curAngleY >= 0) || (curAngleY <= 360 && curAngleY >= 294))
            {
                ChangeState(LightState.LightBackLoop);
            }
            else if (curAngleY < 294 && curAngleY > 270)
            {
                ChangeState(LightState.LightBackEnd);
            }
        }
    }

    private void ChangeState(LightState state)
    {
        m_CurLightState = state;
        // Repeated calls within one sector return here, so each sector's effect is played once per
        // pass rather than every frame.
        if (m_CurLightState > LightState.None && m_CurLightState == m_LastLightState)
        {
            return;
        }
        switch (m_CurLightState)
        {
            case LightState.LightStart:
                StartLight();
                break;
            case LightState.LightLoop:
                LoopLight();
                break;
            case LightState.LightEnd:
                EndLight();
                break;
            case LightState.LightBackStart:
                StartBackLight();
                break;
            case LightState.LightBackLoop:
                LoopBackLight();
                break;
            case LightState.LightBackEnd:
                EndBackLight();
                break;
        }
        // Saved only after an effect has been chosen, so the next call compares against the sector
        // just entered.
        m_LastLightState = m_CurLightState;
    }

    /// <summary>
    /// Front-light start effect on each anchor that was found; a model without the anchor simply
    /// gets no effect there.
    /// </summary>
    void StartLight()
    {
        if (Light_R != null)
        {
            Light_R_Eff = PlayEffect.PlayGameEffect("car_light_start", new Vector3(0f, 0f, 0f), Vector3.forward, Light_R.gameObject, startShowTotalTime, null);
        }
        if (Light_L != null)
        {
            Light_R_Eff = PlayEffect.PlayGameEffect("car_light_start", new Vector3(0f, 0f, 0f), Vector3.forward, Light_L.gameObject, startShowTotalTime, null);
        }
    }

    void LoopLight()
    {
        if (Light_R != null)
        {
            // 5.5 s matches the 132° span from 246 to 114 at 24°/s, so the loop effect lasts until
            // the end sector.
            Light_R_Eff = PlayEffect.PlayGameEffect("car_light_loop", new Vector3(0f, 0f, 0f), Vector3.forward, Light_R.gameObject, 5.5f, null);
        }
        if (Light_L != null)
        {
            Light_L_Eff = PlayEffect.PlayGameEffect("car_light_loop", new Vector3(0f, 0f, 0f), Vector3.forward, Light_L.gameObject, 5.5f, null);
        }
    }

    void EndLight()
    {
        if (Light_R != null)
        {
            Light_R_Eff = PlayEffect.PlayGameEffect("car_light_end", new Vector3(0f, 0f, 0f), Vector3.forward, Light_R.gameObject, startShowTotalTime, null);
        }
        if (Light_L != null)
        {
            Light_L_Eff = PlayEffect.PlayGameEffect("car_light_end", new Vector3(0f, 0f, 0f), Vector3.forward, Light_L.gameObject, startShowTotalTime, null);
        }
    }

    /// <summary>
    /// The back-light methods follow the front-light pattern on the Light_R_back and Light_L_back
    /// anchors.
    /// </summary>
    void StartBackLight()
    {
        if (Light_Back_R != null)
        {
            Light_bR_Eff = PlayEffect.PlayGameEffect("car_light_back_start", new Vector3(0f, 0f, 0f), Vector3.forward, Light_Back_R.gameObject, startShowTotalTime, null);
        }
        if (Light_Back_L != null)
        {
            Light_bL_Eff = PlayEffect.PlayGameEffect("car_light_back_start", new Vector3(0f, 0f, 0f), Vector3.forward, Light_Back_L.gameObject, startShowTotalTime, null);
        }
    }

    void LoopBackLight()
    {
        if (Light_Back_R != null)
        {
            Light_bR_Eff = PlayEffect.PlayGameEffect("car_light_back_loop", new Vector3(0f, 0f, 0f), Vector3.forward, Light_Back_R.gameObject, 5.5f, null);
        }
        if (Light_Back_L != null)
        {
            Light_bL_Eff = PlayEffect.PlayGameEffect("car_light_back_loop", new Vector3(0f, 0f, 0f), Vector3.forward, Light_Back_L.gameObject, 5.5f, null);
        }
    }

    void EndBackLight()
    {
        if (Light_Back_R != null)
        {
            Light_bR_Eff = PlayEffect.PlayGameEffect("car_light_back_end", new Vector3(0f, 0f, 0f), Vector3.forward, Light_Back_R.gameObject, startShowTotalTime, null);
        }
        if (Light_Back_L != null)
        {
            Light_bL_Eff = PlayEffect.PlayGameEffect("car_light_back_end", new Vector3(0f, 0f, 0f), Vector3.forward, Light_Back_L.gameObject, startShowTotalTime, null);
        }
    }
}
