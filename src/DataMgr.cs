/*
 * Keeps the car entries set in the inspector and the player's global settings, each setting stored
 * in PlayerPrefs with a default for a fresh save. Car lookups go by an explicit id or by the
 * current car id read from PlayerPrefs. Turning on isClearData wipes all prefs at Start, which
 * also resets every CarAttribute value, since they share the same store.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataMgr : MonoSingleton<DataMgr>
{
    private void Start()
    {
        if (isClearData)
        {
            PlayerPrefs.DeleteAll();
        }
    }
    public bool isClearData;
    [SerializeField]
    public List<CarAttribute> carAttributes = new List<CarAttribute>();

    public CarAttribute GetCarAttribute(int carId)
    {
        // Returns null when no entry has that id.
        return carAttributes.Find(item => item.carId == carId);
    }

    public CarAttribute GetCarAttribute()
    {
        return carAttributes.Find(item => item.carId == curCarId);
    }

    /// <summary>
    /// 当前使用的赛车Id
    /// </summary>
    public int curCarId
    {
        get { return PlayerPrefs.GetInt("GameDataCurCarId", 1); }
        // Clamped to 1–12 on write; with no save the current car is 1, which CarAttribute always
        // reports as unlocked.
        set { PlayerPrefs.SetInt("GameDataCurCarId", Mathf.Clamp(value, 1, 12)); }
    }

    /// <summary>
    /// 金币
    /// </summary>
    public int coin
    {
        set
        {
            // A negative total is saved as 0; a fresh save starts with 100 coins.
            PlayerPrefs.SetInt("GameDataCoin", Mathf.Max(0, value));
        }
        get
        {
            return PlayerPrefs.GetInt("GameDataCoin", 100);
        }
    }
    /// <summary>
    /// 音乐开关
    /// </summary>
    public bool music
    {
        set
        {
            PlayerPrefs.SetInt("GameDataMusic", value ? 1 : 0);
        }
        get
        {
            return PlayerPrefs.GetInt("GameDataMusic", 1) == 1 ? true : false;
        }
    }
    /// <summary>
    /// 震动开关
    /// </summary>
    public bool vibrate
    {
        set
        {
            PlayerPrefs.SetInt("GameDataVibrate", value ? 1 : 0);
        }
        get
        {
            return PlayerPrefs.GetInt("GameDataVibrate", 1) == 1 ? true : false;
        }
    }

    /// <summary>
    /// Stays -1 until something assigns it, and is not written to PlayerPrefs.
    /// </summary>
    public int lastCarModelId = -1;
}
