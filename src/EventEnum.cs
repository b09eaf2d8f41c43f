/// <summary>
/// 用于定义不同的系统（模块）用来向程序抛出的 EVENT
/// </summary>
public class EventEnum
{
    /// <summary>
    /// Each value equals its field name. The fields are static but not readonly, so assigning one
    /// would change the event name for all code reading it afterwards.
    /// </summary>
    public static string CombinationCar = "CombinationCar";                      // 车辆合并
    public static string DestoryCar = "DestoryCar";                              // 销毁车辆
    public static string ChangeCars = "ChangeCars";                              // 改变位置（固定车/列表车）
    public static string LockCars = "LockCars";                                  // 锁定车JOIN
    public static string DragCreateCar = "DragCreateCar";                        // 拖拽建立 JOIN
    public static string SelectCars = "SelectCars";                              // 点击车辆
    //------------------
    public static string CreateCar = "CreateCar";                                // 创建一辆普通的车
    public static string CreateBoxCar = "CreateBoxCar";                          // 创建一辆盲盒
    public static string RefreshBuyGunBtn = "RefreshBuyGunBtn";                  // 刷新自动刷车按钮
    public static string RefreshOwnMoneyText = "RefreshOwnMoneyText";            // 刷新金币值
    public static string RefreshDiamondText = "RefreshDiamondText";              // 刷新钻石
    public static string RefreshDaiBiText = "RefreshDaiBiText";                  // 刷新代币
    public static string RoadFinish = "RoadFinish";                              //全部完成

    //廊桥类
    public static string RefreshEarnings = "RefreshEarnings";                    // 刷新收益语句显示
    public static string PlayEarningsTextUp = "PlayEarningsTextUp";              // 播放收益叠加效果动画
    public static string RefreshShopOtherList = "RefreshShopOtherList";          // 刷新商店里的其他物品

    public static string ChangeLevel = "ChangeLevel";                            // 刷新jeter显示

    public static string RefreshTaskList = "RefreshTaskList";                    // 刷新任务列表内容

    public static string GetCar = "GetCar";                                      // 获得车辆
    public static string StartSpeedUp = "StartSpeedUp";                          // 开始直线加速
    public static string StopSpeedUp = "StopSpeedUp";                            // 停止直线加速

    /// <summary>
    /// The name alone does not fix the argument count; that depends on what is passed along with
    /// the event.
    /// </summary>
    public static string BuyResult = "BuyResult";                                // 支付成功

    public static string RefreshFreeGetCar = "RefreshFreeGetCar";                // 刷新免费获得车辆按钮

    public static string ShowFreeBonusTime = "ShowFreeBonusTime";                // 显示畅玩剩余时间
    public static string FreeBonusTime = "FreeBonusTime";                        // 增加畅玩时间

    public static string CloseUIOfflineMoney = "CloseUIOfflineMoney";            // 关闭离线收益界面

    public static string RefreshLineReward = "RefreshLineReward";                // 刷新留存奖励

    public static string OnBeginDrag = "OnBeginDrag";                            // 开始滑动
    public static string OnEndDrag = "OnEndDrag";                                // 滑动结束


    /// <summary>
    /// These four keys share one comment but are different strings, so each red point is refreshed
    /// through its own event.
    /// </summary>
    public static string RefreshSpinRedPoint = "RefreshSpinRedPoint";            // 刷新红点
    public static string RefreshLoginRedPoint = "RefreshLoginRedPoint";          // 刷新红点
    public static string RefreshShopRedPoint = "RefreshShopRedPoint";            // 刷新红点
    public static string RefreshTaskRedPoint = "RefreshTaskRedPoint";            // 刷新红点

    public static string Refresh_5_SpeedUp = "Refresh_5_SpeedUp";                // 刷新5倍加速按钮

    /// <summary>
    /// The names of these keys match their comments; the Chinese text describes the moment each
    /// event stands for.
    /// </summary>
    public static string LoadSceneTimeOut = "LoadSceneTimeOut";                  // 切换场景超时

    public static string SpinTimeComplete = "SpinTimeComplete";                  // 抽奖次数累积完成

    public static string RefreshPlayerExp = "RefreshPlayerExp";                  // 刷新玩家经验条

    /// <summary>
    /// This comment marks the event as coming from the fleet system.
    /// </summary>
    public static string RefreshCarList = "RefreshCarList";                      // 刷新车辆信息(来自车队系统的事件)

    public static string RefreshPlayerLevelUp = "RefreshPlayerLevelUp";            // 玩家升级
    public static string RefreshShopCarList = "RefreshShopCarList";              // 刷新商店中 车辆

    public static string MoneyEffectPlayComplete = "MoneyEffectPlayComplete";    // 广告获得金币剧情动画播放完毕
    public static string MoneyEffectPlayUpdate = "MoneyEffectPlayUpdate";        // 广告获得金币剧情动画播放更新

    public static string GetFeedBackReward = "GetFeedBackReward";                // 领取系统反馈奖励

    public static string RefreshCoinText = "RefreshCoinText";                    // 刷新金币值

    public static string RefreshLevelText = "RefreshLevelText";                  // 刷新等级显示
    /// <summary>
    /// Three closely named car events follow; they are still separate strings, so one does not
    /// stand in for another.
    /// </summary>
    public static string RefreshCarLevelText = "RefreshCarLevelText";            // 刷新当前车队和车辆基本属性面板显示
    public static string RefreshCarAttribute = "RefreshCarAttribute";            // 刷新车辆属性
    public static string RefreshCarGarageContent = "RefreshCarGarageContent";    // 刷新车辆活动内容（矿股红包倒计时）
	/// <summary>
	/// The next four fields use tab indentation but are ordinary static strings like the rest.
	/// </summary>
	public static string RefreshGiftBoxCar = "RefreshGiftBoxCar";                // 刷新盲币车队显示
	public static string RefreshGiftBoxCarTime = "RefreshGiftBoxCarTime";        // 刷新盲币车队倒计时
	public static string RefreshNewNewCar = "RefreshNewNewCar";                  // 刷新盲币车队New图标
	public static string RefreshCarProgUnlockId = "RefreshCarProgUnlockId";      // 刷新车辆解锁ID

    /// <summary>
    /// Last key; its name pairs with RefreshCarProgUnlockId above, one for the unlock id and one
    /// for the unlock progress.
    /// </summary>
    public static string RefreshCarProgUnlockProg = "RefreshCarProgUnlockProg";  // 刷新车辆解锁进度
}
