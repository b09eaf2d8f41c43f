/// <summary>
/// Row of boost price data: id, hours, diamond cost, name, description and icon.
/// </summary>
public struct BoostPriceDesc
{
    public int boost_id;
    public int time_hour;
    public int diamond_price;
    public string text_name;
    public string text_desc;
    public string icon;
}
