/// <summary>
/// 模拟触摸（InputHelper 留有此类型的字段，未使用）
/// </summary>
public class TouchCreator
{
}
