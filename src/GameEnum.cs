/// <summary>
/// Game-wide enums for accounts, audio, car state and attributes, map grids, language, gender,
/// guide steps, money, shop, payments, spin rewards, ad loading and task types. Several set
/// explicit integer values, so numbers kept in data or config map to these names.
/// </summary>
public enum AccountType
{
    ANONYMOUS,
    REGISTERED,
    SINA_WEIBO,
    QQ,
    QQ_WEIBO,
    ND91,
    WEIXIN,
    /// <summary>
    /// TYPE1 is set to 11, so TYPE1 to TYPE10 run from 11 to 20 and the values 7 to 10 have no
    /// name.
    /// </summary>
    TYPE1 = 11,
    TYPE2,
    TYPE3,
    TYPE4,
    TYPE5,
    TYPE6,
    TYPE7,
    TYPE8,
    TYPE9,
    TYPE10,
}

public enum AudioType
{
    /// <summary>
    /// Starts at 1, so 0 is not a named sound.
    /// </summary>
    BuyCar = 1,
    Car01,
    Car02,
    Drift01,
    Lose01,
    Merge,
    Start01,
    umenucl01,
    Victory01,
    GetAward,
    level_up,
}

public enum CarAttributeType
{
    Speed,
    Force,
    Balance,
}

public enum CarBoxType
{
    Type01,
    Type02,
    Type03,
}

public enum CarState
{
    /// <summary>
    /// Invalid takes -1 so that Move is 0 and the moving states count up from there.
    /// </summary>
    Invalid = -1,
    Move,
    DriftLeft,
    DriftRight,
    Fly,
    Die,
    Finish,
}

public enum CarUnlockType
{
    Coin,
    Video,
    Level,
    Gift,
}

public enum CarWheelType
{
    Left,
    Right,
}

public enum E_MapGridAligne
{
    Left,
    Right,
}

public enum E_MapGridDir
{
    Forward,
    Right,
    Auto,
}

public enum E_language
{
    Chinese,
    English,
}

public enum Gender
{
    UNKNOW,
    MALE,
    FEMALE,
}

public enum GuideEnum
{
    None,
    Guide01,
    Guide02,
    Guide03,
    Guide04,
    Guide05,
    Guide06,
    Guide07,
    Complete,
}

public enum LanguageType
{
    Chinese,
    English,
}

public enum LocalAreaType
{
    unknown,
    China,
    Other,
}

public enum MoneyType
{
    Diamond,
    Money,
}

public enum PayItemType
{
    Invail = -1,
    /// <summary>
    /// Each Coin value equals the number in its name, and OffAds and Buff follow at 5701 and 5702,
    /// so no two values collide.
    /// </summary>
    Coin30 = 30,
    Coin180 = 180,
    Coin420 = 420,
    Coin960 = 960,
    Coin2250 = 2250,
    Coin5700 = 5700,
    OffAds = 5701,
    Buff = 5702,
}

public enum ShopItemEffectType
{
    Add = 1,
    Discount,
}

public enum ShopLockEnum
{
    Coin,
    Diamond,
    UnLock,
}

public enum SpinTypeEnum
{
    Time = 1,
    Box,
    Speed,
    Reward,
    Diamond,
}

public enum TTAdsLoadType
{
    UnLoad,
    StartLoad,
    Loaded,
}

public enum TaskTypeEnum
{
    All,
    EveryDay,
    Achievement,
}
