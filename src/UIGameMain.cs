/*
 * Main page that wraps the CarItem children of its grid node in a MergeCarMgr and, each time
 * OnUpdate runs, copies saved car ids onto the slots unless a popup has turned that off, advances
 * car earnings by dt and shows the total of the current slots. MergeCarMgr numbers slots by child
 * order, so slot i always reads curItemCarId[i].
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主界面（合成版）：格子上的车产出金币
/// </summary>
public class UIGameMain : UIPage
{
    public static UIGameMain Instance;

    public MergeCarMgr m_MergeCarMgr;

    /// <summary>
    /// 弹窗打开时为假，不把存档里的车刷到格子上
    /// </summary>
    public bool IsCanRefreshCacheData = true;

    private Text m_EarningsText;

    public UIGameMain() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIGameMain";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        Instance = this;
        // Instance is set here, so other code can reach the page only after its prefab has been
        // loaded once.
        m_MergeCarMgr = new MergeCarMgr(RegistCompent<Transform>("grid"));
        m_EarningsText = RegistCompent<Text>("earnings");
    }

    /// <summary>
    /// 显示时每帧：刷新格子，累计收益，显示每秒收益
    /// </summary>
    public void OnUpdate(float dt)
    {
        if (IsCanRefreshCacheData)
        {
            m_MergeCarMgr.RefreshCacheData();
        }
        PowerUpMgr.RefreshAllCarEarnings(dt);
        ExtendTool.FormatCoin(m_EarningsText, PowerUpMgr.getEarnings(m_MergeCarMgr._curArrItem), 2);
    }
}

/// <summary>
/// 合成格子：每格一辆车，按 PlayerData.curItemCarId 存档
/// </summary>
public class MergeCarMgr
{
    public CarItem[] _curArrItem;

    public MergeCarMgr(Transform grid)
    {
        // Inactive children are included, and hierarchy order decides each slot's index; the saved
        // id array needs at least as many entries as there are slots.
        _curArrItem = grid.GetComponentsInChildren<CarItem>(true);
        for (int i = 0; i < _curArrItem.Length; i++)
        {
            _curArrItem[i].index = i;
        }
        RefreshCacheData();
    }

    public void RefreshCacheData()
    {
        for (int i = 0; i < _curArrItem.Length; i++)
        {
            // Every slot is overwritten from the save on each call, so changes made only on a
            // CarItem and not in curItemCarId are lost at the next refresh.
            _curArrItem[i].GunId = Global.gPlayerData.curItemCarId[i];
        }
    }

    /// <summary>
    /// 所有车回到格子
    /// </summary>
    public void ResetDrag()
    {
        for (int i = 0; i < _curArrItem.Length; i++)
        {
            _curArrItem[i].GetComponent<CarItemDrag>().ResetDrag();
        }
    }
}
