/// <summary>
/// Weather row: id, description and the camera and light prefab names.
/// </summary>
public struct WeatherDesc
{
    public int ID;
    public string desc;
    public string CameraPrefab;
    public string LightPrefab;
}
