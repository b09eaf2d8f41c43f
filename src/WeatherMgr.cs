/*
 * Switches scene weather by toggling objects: a lazily created single instance caches every
 * transform under the objects named "Camera" and "Light", plus the weather table. ChangeWeather
 * looks up an entry by ID and, in each set, activates only descendants named like that entry's
 * prefab, deactivating the rest. GetInstance runs Init before first use.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeatherMgr
{
    static WeatherMgr g_Instance = null;

    const string cfg_CameraName = "Camera";
    const string cfg_LightName = "Light";

    GameObject m_CameraObj;
    GameObject m_LightObj;

    /// <summary>
    /// Filled once in Init, so objects added later are never toggled.
    /// </summary>
    Transform[] m_CameraChildren;
    Transform[] m_LightChildren;

    List<WeatherDesc> m_WeatherList = new List<WeatherDesc>();

    public static WeatherMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new WeatherMgr();

            g_Instance.Init();
        }
        return g_Instance;
    }

    public void Init()
    {
        m_CameraObj = GameObject.Find(cfg_CameraName);
        if (m_CameraObj != null)
        {
            // Passing true includes inactive objects, so a weather hidden earlier can be
            // re-enabled.
            m_CameraChildren = m_CameraObj.GetComponentsInChildren<Transform>(true);
        }

        m_LightObj = GameObject.Find(cfg_LightName);
        if (m_LightObj != null)
        {
            m_LightChildren = m_LightObj.GetComponentsInChildren<Transform>(true);
        }

        m_WeatherList = Game.TableMgr.GetInstance().GetWeatherDescList();
    }

    public void ChangeWeather(int id)
    {
        WeatherDesc desc = m_WeatherList.Find((WeatherDesc p) => { return p.ID == id; });

        for (int i = 0; i < m_CameraChildren.Length; ++i)
        {
            // Skips the root, which GetComponentsInChildren also returns, so the container stays
            // active.
            if (m_CameraChildren[i] == m_CameraObj.transform)
            {
                continue;
            }

            if (m_CameraChildren[i].name == desc.CameraPrefab)
            {
                m_CameraChildren[i].gameObject.SetActive(true);
            }
            else
            {
                m_CameraChildren[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < m_LightChildren.Length; ++i)
        {
            if (m_LightChildren[i] == m_LightObj.transform)
            {
                continue;
            }

            if (m_LightChildren[i].name == desc.LightPrefab)
            {
                m_LightChildren[i].gameObject.SetActive(true);
            }
            else
            {
                m_LightChildren[i].gameObject.SetActive(false);
            }
        }
    }
}
