/// <summary>
/// Holds three public strings for one ad callback: its type, parameter and message.
/// </summary>
public class AndroidAdsCallBackInfo
{
    public string type;

    public string param;

    public string msg;
}
