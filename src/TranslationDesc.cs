/// <summary>
/// One translation row keyed by key, with Chinese, English, French and Russian text.
/// </summary>
public struct TranslationDesc
{
    public string key;
    public string chinese;
    public string english;
    public string french;
    public string russian;
}
