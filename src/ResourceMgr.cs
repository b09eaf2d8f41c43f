/*
 * Loads assets from fixed Resources folders. The object loaders return a new instance on every
 * call, while sprites and textures return the loaded asset itself.
 */
using UnityEngine;

/// <summary>
/// 资源加载：从 Resources 读取，物体实例化后返回
/// </summary>
public class ResourceMgr
{
    public static Sprite LoadSprite(string path)
    {
        return Resources.Load<Sprite>(path);
    }

    public static GameObject LoadCar(string name)
    {
        return LoadObject("Car/" + name);
    }

    public static GameObject LoadEffect(string name)
    {
        return LoadObject("Effect/" + name);
    }

    public static GameObject LoadWayPoint(string name)
    {
        return LoadObject("WayPoint/" + name);
    }

    /// <summary>
    /// 路块：返回实例上的 RoadItem
    /// </summary>
    public static RoadItem LoadRoad(string name)
    {
        // Adds a RoadItem when the road prefab lacks one.
        return LoadObject("Road/" + name).AddMissingComponent<RoadItem>();
    }

    public static Texture LoadRoadTexture(string name)
    {
        return Resources.Load<Texture>("RoadTexture/" + name);
    }

    private static GameObject LoadObject(string path)
    {
        // A path with no asset makes Resources.Load return null, and Instantiate then throws.
        return Object.Instantiate(Resources.Load<GameObject>(path));
    }
}
