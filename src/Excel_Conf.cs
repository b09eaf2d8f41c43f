/// <summary>
/// 只读：配置表
/// </summary>
public class Excel_Conf {
	// 开启计时道具等级
	public static string open_timeItem_level = "open_timeItem_level";
	// 开启免费抽奖等级
	public static string open_spin_level = "open_spin_level";
	// 开启会员功能等级 
	public static string open_member_level = "open_member_level";
	// 开启空投（畅玩领取等级）
	public static string open_airDrop_level = "open_airDrop_level";
	// 每天完成通过关卡次数时可领取广告礼包
	public static string end_video_num = "end_video_num";
	// 获得金币移动间隔时间
	public static string money_move_interval_time = "money_move_interval_time";
	// 获得金币移动时间
	public static string money_move_time = "money_move_time";
	// 金币数字延迟显示时间
	public static string money_delay_time = "money_delay_time";
	// 垃圾桶文字延迟显示时间
	public static string trash_delay_time = "trash_delay_time";
	// 垃圾桶缩放是时间
	public static string trash_scale_time = "trash_scale_time";
	// 代币代码
	public static string daibi_recycle = "daibi_recycle";

	// 获得存表中float型数字
	public static float GetConfigFloatValue(string key){
    	// All three getters read the same Value text from the row found by key, so one key can be
    	// read as a float, an int or a string; the parsing is done by Util.
    	return Util.Str2Float(Game.TableMgr.GetInstance().GetConfDesc(key).Value);
    }

	// 获得存表中int型数字
	public static int GetConfigIntValue(string key){
    	// Parses with Util.Str2Int, the whole-number counterpart of the float getter.
    	return Util.Str2Int(Game.TableMgr.GetInstance().GetConfDesc(key).Value);
    }

	// 获得存表中string型数字
	public static string GetConfigStringValue(string key){
    	// Returns the stored text unchanged, without any parsing.
    	return Game.TableMgr.GetInstance().GetConfDesc(key).Value;
    }
}
