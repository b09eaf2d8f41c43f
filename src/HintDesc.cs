/// <summary>
/// Row of hint data: id, type, amount, icon and text.
/// </summary>
public struct HintDesc
{
    public int ID;
    public int type;
    public int num;
    public string icon;
    public string text;
}
