/// <summary>
/// Describes one grid resource: its id, name, length and width.
/// </summary>
public struct GridResDesc
{
    public int ID;
    public string name;
    public int length;
    public int width;
}
