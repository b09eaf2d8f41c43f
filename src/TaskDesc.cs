using UnityEngine;
using LitJson;

public struct TaskDesc
{
    /// <summary>
    /// 成就ID
    /// </summary>
    public int ID;
    /// <summary>
    /// Separate from ID, so task and achievement numbering can differ.
    /// </summary>
    public int task_id;
    /// <summary>
    /// 任务类型：1 每日任务 2 成就任务
    /// </summary>
    public int task_type;
    /// <summary>
    /// 任务子类型：
    /// 1	1	完成比赛
    //2	2	比赛第一名
    //3	3	完成比赛时间限定
    //4	4	完成多人比赛
    //5	5	多人比赛收集糖
    //6	6	获取免费礼物
    //7	7	解锁亲和度
    //8	8	解锁亲和度附近
    //9	9	升级钻石跳板
    //10	10	升满钻石跳板
    //11	11	钻石跳板等级
    //12	12	升级电池
    //13	13	升满电池
    //14	14	电池等级
    //15	15	满品质汽车
    //16	16	任意车最高等级
    //17	17	满级史诗车
    //18	18	满级超跑
    //19	19	升级满级超跑
    //20	20	无瑕疵超跑
    //21	21	最低级超跑等级
    //22	22	在线金额累计
    //23	23	观看广告
    //24	24	减少广告
    //25	25	积极签到奖励
    /// </summary>
    public int task_subtype;
    /// <summary>
    /// 任务条件
    /// </summary>
    public int task_logic;
    /// <summary>
    /// 任务名称
    /// </summary>
    public string task_name;
    /// <summary>
    /// 任务描述
    /// </summary>
    public string task_desc;
    /// <summary>
    /// 任务开始等级
    /// </summary>
    public int accept_level;
    /// <summary>
    /// 完成条件
    /// </summary>
    public string complete_condition;
    /// <summary>
    /// 任务奖励
    /// </summary>
    public string comm_award;
    /// <summary>
    /// 任务ICON名
    /// </summary>
    public string mission_icon;

    /// <summary>
    /// English texts sit beside the default-language name and description.
    /// </summary>
    public string task_name_eng;
    public string task_desc_eng;

}
