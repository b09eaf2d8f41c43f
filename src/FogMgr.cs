/*
 * Single lazily created instance that turns scene fog on with a given color or off. CloseFog
 * leaves the last color set.
 */
using UnityEngine;

/// <summary>
/// 比赛中的雾效，颜色取地图的天空色
/// </summary>
public class FogMgr
{
    private static FogMgr g_Instance;

    public static FogMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new FogMgr();
        }
        return g_Instance;
    }

    public void OpenFog(Vector4 color)
    {
        RenderSettings.fogColor = color;
        RenderSettings.fog = true;
    }

    public void CloseFog()
    {
        RenderSettings.fog = false;
    }
}
