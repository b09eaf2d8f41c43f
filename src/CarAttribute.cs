/*
 * Holds one car's inspector data (id, unlock rule, sprite ids) and keeps its progress in
 * PlayerPrefs under keys built from a prefix plus the car id, so each value persists per car. The
 * three attribute levels are clamped to 0–6 and summed into a progress fraction, and the overall
 * level picks one of four sprite ids (level 1 takes index 0), which is used to look up a CarDesc
 * and load its icon sprite.
 */
using UnityEngine;

[System.Serializable]
public class CarAttribute
{
    public int carId; //车辆Id
    public bool isUnlock //是否解锁
    {
        get
        {
            // Car 1 reads as unlocked whatever is stored; setting it still writes the key but
            // never changes the result.
            if (carId == 1)
            {
                return true;
            }
            return PlayerPrefs.GetInt("CarAttribute" + "isUnlock" + carId, 0) == 1 ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt("CarAttribute" + "isUnlock" + carId, value ? 1 : 0);
        }
    }
    public CarUnlockType carUnlockType; //解锁类型
    public int unlockCount;

    public int level    //属性等级
    {
        // An unsaved car reads level 1, the GetInt default.
        get { return PlayerPrefs.GetInt("CarAttributelevel" + carId, 1); }
        set { PlayerPrefs.SetInt("CarAttributelevel" + carId, value); }
    }
    public int speedLevel //速度等级
    {
        // The key includes the enum name, so car 3 speed is stored as "CarAttributeSpeed3"; with
        // no default given, an unsaved attribute reads 0.
        get { return PlayerPrefs.GetInt("CarAttribute" + CarAttributeType.Speed + carId); }
        set { PlayerPrefs.SetInt("CarAttribute" + CarAttributeType.Speed + carId, Mathf.Clamp(value, 0, 6)); }
    }
    public int forceLevel //力量等级
    {
        get { return PlayerPrefs.GetInt("CarAttribute" + CarAttributeType.Force + carId); }
        set { PlayerPrefs.SetInt("CarAttribute" + CarAttributeType.Force + carId, Mathf.Clamp(value, 0, 6)); }
    }
    public int balanceLevel //平衡等级
    {
        get { return PlayerPrefs.GetInt("CarAttribute" + CarAttributeType.Balance + carId); }
        set { PlayerPrefs.SetInt("CarAttribute" + CarAttributeType.Balance + carId, Mathf.Clamp(value, 0, 6)); }
    }

    public float levelProg
    {
        get
        {
            // Each attribute ranges over 0–6, so all three at 6 give 18/18 = 1; speed 2, force 3
            // and balance 1 give 6/18 ≈ 0.33.
            return (forceLevel + balanceLevel + speedLevel) / 18f;
        }
    }
    //车辆升级次数 
    public int upgradeCount
    {
        get { return PlayerPrefs.GetInt("CarAttributeUpgradeCount" + carId, 0); }
        set { PlayerPrefs.SetInt("CarAttributeUpgradeCount" + carId, Mathf.Clamp(value, 0, 54)); }
    }
    public CarAttributeType videoType
    {
        get { return (CarAttributeType)PlayerPrefs.GetInt("CarAttributeUpgradeType" + carId, 0); }
        // Saved as the enum's integer clamped to 0–2, so only the first three enum values can be
        // stored.
        set { PlayerPrefs.SetInt("CarAttributeUpgradeType" + carId, Mathf.Clamp((int)value, 0, 2)); }
    }
    //车图片
    public int[] carSpritesId = new int[4];
    //通过当前等级获取车辆图
    public Sprite GetSpriteByLevel()
    {
        // Uses the stored level directly as an index, so it needs a level from 1 to 4; the
        // overload below clamps instead, turning level 7 into 4 and reading carSpritesId[3].
        int id = carSpritesId[level - 1];
        CarDesc carDesc = Game.TableMgr.GetInstance().GetCarDescByIconId(id);
        Sprite sprite = ResourceMgr.LoadSprite("UIAtlas/Cars/" + carDesc.icon);
        return sprite;
    }
    public Sprite GetSpriteByLevel(int level)
    {
        level = Mathf.Clamp(level, 1, 4);
        int id = carSpritesId[level - 1];
        CarDesc carDesc = Game.TableMgr.GetInstance().GetCarDescByIconId(id);
        Sprite sprite = ResourceMgr.LoadSprite("UIAtlas/Cars/" + carDesc.icon);
        return sprite;
    }

    public int GetCarModelId(int level)
    {
        level = Mathf.Clamp(level, 1, 4);
        return carSpritesId[level - 1];
    }
    public int GetCarModelId()
    {
        return carSpritesId[level - 1];
    }
    public int GetCarmodelDefaultId()
    {
        return carSpritesId[0];
    }
    public Sprite GetCarModelDefaultSprite()
    {
        int id = carSpritesId[0];
        CarDesc carDesc = Game.TableMgr.GetInstance().GetCarDescByIconId(id);
        Sprite sprite = ResourceMgr.LoadSprite("UIAtlas/Cars/" + carDesc.icon);
        return sprite;
    }

}
