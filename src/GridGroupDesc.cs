/// <summary>
/// Names a group of grid block ids, with a flag for showing it in the editor.
/// </summary>
public struct GridGroupDesc
{
    public int ID;
    public string desc;
    public int showInEditor;
    public System.Collections.Generic.List<int> blocks;
}
