using UnityEngine;

/// <summary>
/// 合成格子上的一辆车，GunId 为车辆ID（0 为空格）
/// </summary>
public class CarItem : MonoBehaviour
{
    /// <summary>
    /// 格子序号，对应 PlayerData.curItemCarId
    /// </summary>
    public int index;

    public int GunId;

    /// <summary>
    /// 升 lv 级：ID 连续，所以加到 ID 上并存档
    /// </summary>
    public void upgradeGuns(int lv)
    {
        GunId += lv;
        Global.gPlayerData.curItemCarId[index] = GunId;
    }
}
