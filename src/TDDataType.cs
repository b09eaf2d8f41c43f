/// <summary>
/// TalkingData 事件类型（AdsMgr 面板上的列表给出每种的事件 id）
/// </summary>
public enum TDDataType
{
}
