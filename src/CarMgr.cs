/*
 * Keeps one shared manager for the player's car and the AI cars, created lazily by GetInstance.
 * Every car it creates is parented under a "CarRoot" GameObject, which is also created on first
 * use and carries the CameraMgr. CreateCar builds the player car: it reads a car description from
 * the tables, loads the model, places and turns it at the road origin, scales it, attaches
 * CarControl and points the camera at it. Touch input, StartPlay and revive calls are passed on to
 * that car only when one exists. ResetPosCar puts the player car back at the origin and discards
 * all AI cars. Run length and progress are measured from NewMapRoad's start length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarMgr
{
	/// <summary>
	/// Set by the first GetInstance call; nothing in this class resets it.
	/// </summary>
	private static CarMgr g_Instance;
	/// <summary>
	/// Filled lazily by CarRoot; Unity's null check also treats a destroyed root as missing, so a
	/// new one is built.
	/// </summary>
	private GameObject m_CarRoot;
	/// <summary>
	/// In test mode CreateAICar stores an AI car here, so this can hold a CarAIControl.
	/// </summary>
	private CarControl m_CurCar;
	private bool _isFinish = false;
	/// <summary>
	/// Filled by CreateAICar and emptied by ResetPosCar after each car is set to Die.
	/// </summary>
	private List<CarAIControl> CarAIList = new List<CarAIControl>();
	/// <summary>
	/// Loaded on the first CreateAICar call and used only for its Count, which bounds the random
	/// car id.
	/// </summary>
	private List<CarDesc> CarDescList;

	public CarMgr()
	{

	}
	private GameObject CarRoot
	{
		get
		{
			if (m_CarRoot == null){
				m_CarRoot = new GameObject();
				m_CarRoot.name = "CarRoot";
			}
			return m_CarRoot;
		}
	}

	public static CarMgr GetInstance(){
		if (null == g_Instance) {
			g_Instance = new CarMgr();
        }
		return g_Instance;
    }

	public CarControl PlayerCar {
		get { return m_CurCar; }
	}
	
	/// <summary>
	/// Touch down.
	/// 按下屏幕（加油）
	/// </summary>
	public void OnDown(){
		if (m_CurCar != null){
			m_CurCar.OnDown();
        }
		
    }

	/// <summary>
	/// Touch up.
	/// 松下屏幕（刹车）
	/// </summary>
	public void OnUp(){
		if (m_CurCar != null){
			m_CurCar.OnUp();
		}		
	}

	// 开始行驶
	public void StartPlay(){
		if (m_CurCar != null) {
			m_CurCar.StartPlay();
		}
	}

	// 获得行驶长度
	public float GetCarRunLength(){
		if (m_CurCar != null){
			// Example: curRunLength 150 with start length 20 gives 130; with no car the result is
			// 0.
			return m_CurCar.curRunLength - NewMapRoad.Inst().GetStartLength();
        }
		return 0;
	}

	// 开始创建自己的车辆
	public void CreateCar(){
		
		// Removes the previous player car first, so only one exists after each call.
		if (m_CurCar != null)
        {
			UnityEngine.Object.Destroy(m_CurCar.gameObject);
			m_CurCar = null;
		}

		// Both overloads record the chosen id as lastCarModelId; here the id comes from the
		// current car attribute data.
		int iCarIconID = DataMgr.Ins.GetCarAttribute().GetCarModelId();
		DataMgr.Ins.lastCarModelId = iCarIconID;
		CarDesc cardesc = Game.TableMgr.GetInstance().GetCarDescByIconId(iCarIconID);
		#region = Using Asset Bundle loading =
		GameObject prefab = ResourceMgr.LoadCar(cardesc.model);
		#endregion
		// ResetCarTransform parents, places and turns the car; the scale step below sets all three
		// axes to mapScale, e.g. 1.5 gives (1.5, 1.5, 1.5).
		ResetCarTransform(prefab);

        prefab.transform.localScale = new Vector3(cardesc.mapScale, cardesc.mapScale, cardesc.mapScale);
        m_CurCar = prefab.AddMissingComponent<CarControl>();
        m_CurCar.Init(cardesc);
        // The CameraMgr sits on CarRoot, so all cars share one camera manager.
        CameraMgr cameraMgr = CarRoot.AddMissingComponent<CameraMgr>();
        cameraMgr.UpdateRunPos();
        cameraMgr.SetTarget(m_CurCar);
    }

	// 开始创建自己的车辆
	public void CreateCar(int trialId)
	{

		if (m_CurCar != null)
		{
			UnityEngine.Object.Destroy(m_CurCar.gameObject);
			m_CurCar = null;
		}

		// Unlike CreateCar, the caller chooses the model id, and it still overwrites
		// lastCarModelId.
		int iCarIconID = trialId;
		DataMgr.Ins.lastCarModelId = iCarIconID;
		CarDesc cardesc = Game.TableMgr.GetInstance().GetCarDescByIconId(trialId);
		#region = Using Asset Bundle loading =
		GameObject prefab = ResourceMgr.LoadCar(cardesc.model);
		#endregion
		ResetCarTransform(prefab);

		prefab.transform.localScale = new Vector3(cardesc.mapScale, cardesc.mapScale, cardesc.mapScale);
		m_CurCar = prefab.AddMissingComponent<CarControl>();
		m_CurCar.Init(cardesc);
		CameraMgr cameraMgr = CarRoot.AddMissingComponent<CameraMgr>();
		cameraMgr.UpdateRunPos();
		cameraMgr.SetTarget(m_CurCar);
	}

	// 重置预设体的坐标
	private void ResetCarTransform(GameObject carObj)
    {
        // SetParent keeps the world position, and the next line then sets the world position
        // directly, so the car always ends at the road origin.
        carObj.transform.SetParent(CarRoot.transform);
        carObj.transform.position = NewMapRoad.Inst().GetOriginVector();
        // Yaw is 180 when the road IsLeft, otherwise 270.
        if (NewMapRoad.Inst().IsLeft()){
            carObj.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        else{
            carObj.transform.localEulerAngles = new Vector3(0, 270, 0);
        }
    }

	// 重置预设体的坐标
	private void ResetCarTransform(CarControl car)
	{
		// Same placement as the GameObject overload; ResetPosCar uses this one for the existing
		// player car.
		car.transform.SetParent(CarRoot.transform);
		car.transform.position = NewMapRoad.Inst().GetOriginVector();
		if (NewMapRoad.Inst().IsLeft())
		{
			car.transform.localEulerAngles = new Vector3(0, 180, 0);
		}
		else
		{
			car.transform.localEulerAngles = new Vector3(0, 270, 0);
		}
	}
	
	/// <summary>
	/// With Id below 0 a random id in [0, Count) is picked, e.g. Count 8 gives 0 to 7. The speed
	/// arguments only override Init's values when positive; changeVal overrides when 0 or more, so
	/// the default -1 keeps the value from Init.
	/// </summary>
	public void CreateAICar(Vector3 vPos, bool isDown, bool setCamera, int Id = -1, bool isTest = false, float moveSpeed = 0f, float downSpeed = 0f, float changeVal = -1)
    {
		if (CarDescList == null){
			CarDescList = Game.TableMgr.GetInstance().GetCarDescList();
        }

		int iCarId = Id;

        if (iCarId < 0){
            iCarId =  UnityEngine.Random.Range(0, CarDescList.Count);
        }
        
		CarDesc cardesc = Game.TableMgr.GetInstance().GetCarDesc(iCarId);
        #region = Using Asset Bundle loading =
        GameObject prefab = ResourceMgr.LoadCar(cardesc.model);
        #endregion
        prefab.transform.SetParent(CarRoot.transform);
        prefab.transform.position = vPos;
		CarAIControl CarCtrl = prefab.AddMissingComponent<CarAIControl>();
		// Each AI car is tracked before Init, so ResetPosCar can set it to Die later.
		CarAIList.Add(CarCtrl);
        CarCtrl.Init(cardesc);
        CameraMgr cameraMgr = CarRoot.AddMissingComponent<CameraMgr>();
        if (setCamera){
            // The camera follows the player car here, not the AI car just created.
            cameraMgr.SetTarget(m_CurCar);
        }

        // Only the yaw is replaced; x and z keep the prefab's rotation. isDown gives 270,
        // otherwise 180.
        Vector3 euler = CarCtrl.transform.localEulerAngles;
        euler.y = isDown ? 270 : 180;
        CarCtrl.transform.localEulerAngles = euler;

		if (moveSpeed > 0)
		{
			CarCtrl.MoveSpeed = moveSpeed;
		}
		if (downSpeed > 0)
		{
			CarCtrl.DriftSpeed = downSpeed;
		}
		if (changeVal >= 0)
		{
			CarCtrl.SpeedAfterDriftPercent = changeVal;
		}

		// A test car becomes the player car and is not started; it also stays in CarAIList.
		if (isTest)
        {
			m_CurCar = CarCtrl;
        }
        else
        {
			CarCtrl.StartPlay();
        }
        
    }

	/// <summary>
	/// Render the car.
	/// 复活玩家之前 - 渲染
	/// </summary>
	public void ResetPosCar(){
		// Runs before a revive: the player car is cleared, put back at the origin and shown again,
		// while every AI car is set to Die and forgotten.
		if(m_CurCar != null){		
			m_CurCar.Clear();
			ResetCarTransform(m_CurCar);
			m_CurCar.gameObject.SetActive(true);
		}
		foreach(CarAIControl car in CarAIList){
			// Unity's null check skips AI cars that have already been destroyed.
			if(car != null)
				car.SetState(CarState.Die);
		}
		CarAIList.Clear();
	}
	public void UpdateCarMoveSpeed()
    {
		if (m_CurCar != null)
		{
			m_CurCar.InitMoveSpeed();
		}
	}
	// 复活
	public void DoRevive()
	{
		if (m_CurCar != null)
		{
			// The end-fight page is closed only when a player car exists.
			PageMgr.ClosePage<UIEndFight>();
			m_CurCar.DoRevive();
		}
	}

	// 复活
	public void ResetPosCar(Vector3 vpos, Vector3 vDir)
	{
		// A zero vector has no direction for the car to face, so the call leaves the car
		// untouched.
		if(vDir == Vector3.zero)
		{
			return ;
        }
		if (m_CurCar != null)
		{
			m_CurCar.transform.position = vpos;
			m_CurCar.transform.forward = vDir;
		}
	}

	// 测试创建AI
	public void TestCreateAI()
	{
	}

	// 当前进度
	public double getcurProgress()
	{
		// Example: curRunLength 150 with start length 20 gives runLength 130; adding
		// DefaultFinishLength 20 gives 150. With LevelTotalLength 300 this is floor(50.0), so 50.
		// Results are capped at 100.
		float runLength = m_CurCar.curRunLength - NewMapRoad.Inst().GetStartLength();
		float realTotalLen = runLength + NewMapRoad.Inst().DefaultFinishLength;

		float TotalLen = NewMapRoad.Inst().LevelTotalLength;

		return Math.Min(100, Math.Floor(((realTotalLen) / (TotalLen)) * 100.0f));
	}
	public void setFinishState(bool state)
    {
		// Only callers change this flag; nothing else in this class reads or sets it.
		_isFinish = state;
    }

	public bool FinishState
    {
		get { return _isFinish; }
    }
}
