/// <summary>
/// 提示：按翻译键在 UITips 中显示
/// </summary>
public class TipsMgr
{
    private static TipsMgr g_Instance = null;

    public static TipsMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new TipsMgr();
        }
        return g_Instance;
    }

    public void ShowTips(string key)
    {
        // Translates the key and passes the text to UITips as its page data; UITips displays it
        // and closes itself.
        PageMgr.ShowPage<UITips>(Util.GetTransLationText(key));
    }
}
