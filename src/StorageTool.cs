/*
 * Saves and loads one object per type as an XML file named after the type, written with
 * DataContractSerializer. Loading leaves the passed value untouched when no file exists. Also
 * reports the device's region.
 */
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

namespace Tools
{
    /// <summary>
    /// 本地存档与地区
    /// </summary>
    public static class StorageTool
    {
        /// <summary>
        /// 存档文件：persistentDataPath 下以类名命名
        /// </summary>
        private static string GetSavePath<T>()
        {
            // Only the short type name is used, so PlayerData goes to PlayerData.xml and types
            // sharing a short name share one file.
            return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".xml");
        }

        /// <summary>
        /// 保存对象的全部字段（含私有字段）
        /// </summary>
        public static void SaveClassToLocal<T>(T data)
        {
            // File.Create replaces any earlier save completely.
            using (FileStream stream = File.Create(GetSavePath<T>()))
            {
                new DataContractSerializer(typeof(T)).WriteObject(stream, data);
            }
        }

        /// <summary>
        /// 读取存档；没有存档时 data 不变
        /// </summary>
        public static void LoadClassFromLocal<T>(ref T data)
        {
            string path = GetSavePath<T>();
            if (File.Exists(path))
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    data = (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
                }
            }
        }

        /// <summary>
        /// 本机地区的两位国家码，如 CN
        /// </summary>
        public static string CountryCode()
        {
            return RegionInfo.CurrentRegion.TwoLetterISORegionName;
        }

        public static LocalAreaType GetLocalAreaType()
        {
            // Only the code CN maps to China; every other region, including unknown ones, maps to
            // Other.
            return CountryCode() == "CN" ? LocalAreaType.China : LocalAreaType.Other;
        }
    }
}
