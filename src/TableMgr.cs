/*
 * Loads every game table once, when the single instance is first requested. Each field initializer
 * reads one tab-separated text asset from Resources/Tables into a list of row structs, and the
 * getters search those lists. ReadTable maps header cells to public fields by name through
 * reflection, and ToValue converts each cell by field type. Because rows are structs, a lookup
 * that finds nothing returns a default value with zero or null fields rather than null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Tools;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 表格管理：读取 Resources/Tables 下以制表符分隔的表，第一行是 Desc 结构的字段名，列表用逗号分隔
    /// </summary>
    public class TableMgr
    {
        private static TableMgr g_Instance = null;

        private List<CarDesc> m_CarList = ReadTable<CarDesc>("Car");
        private List<ConfDesc> m_ConfList = ReadTable<ConfDesc>("Conf");
        private List<FreeFonusDesc> m_FreeFonusList = ReadTable<FreeFonusDesc>("FreeFonus");
        private List<GridDesc> m_GridList = ReadTable<GridDesc>("Grid");
        private List<GridGroupDesc> m_GridGroupList = ReadTable<GridGroupDesc>("GridGroup");
        private List<GridResDesc> m_GridResList = ReadTable<GridResDesc>("GridRes");
        private List<HintDesc> m_HintList = ReadTable<HintDesc>("Hint");
        private List<ItemDesc> m_ItemList = ReadTable<ItemDesc>("Item");
        private List<PrizeDesc> m_PrizeList = ReadTable<PrizeDesc>("Prize");
        private List<RoadDesc> m_RoadList = ReadTable<RoadDesc>("Road");
        private List<SceneColorDesc> m_SceneColorList = ReadTable<SceneColorDesc>("SceneColor");
        private List<SoundDesc> m_SoundList = ReadTable<SoundDesc>("Sound");
        private List<TranslationDesc> m_TranslationList = ReadTable<TranslationDesc>("Translation");
        private List<WeatherDesc> m_WeatherList = ReadTable<WeatherDesc>("Weather");

        public static TableMgr GetInstance()
        {
            if (g_Instance == null)
            {
                g_Instance = new TableMgr();
            }

            return g_Instance;
        }

        /// <summary>
        /// 读一张表：按表头的字段名给每行的结构赋值
        /// </summary>
        private static List<T> ReadTable<T>(string name) where T : struct
        {
            // Splitting on \n and trimming \r below handles both Unix and Windows line endings.
            string[] lines = Resources.Load<TextAsset>("Tables/" + name).text.Split('\n');
            TableRow head = new TableRow();
            head.Init(lines[0].TrimEnd('\r'), 0);

            List<T> list = new List<T>();
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                // Blank lines, such as the one after a trailing newline, are skipped.
                if (line.Length == 0)
                {
                    continue;
                }

                TableRow row = new TableRow();
                row.Init(line, i);
                // The row is boxed so SetValue changes the box itself; setting fields on a plain T
                // variable would only change a copy.
                object desc = new T();
                for (int j = 0; j < head.TableInner.Count; j++)
                {
                    // Header names must match public field names exactly, case included; an
                    // unmatched name gives a null field and the next line throws.
                    FieldInfo field = typeof(T).GetField(head.GetTextByCell(j));
                    field.SetValue(desc, ToValue(field.FieldType, row.GetTextByCell(j)));
                }
                list.Add((T)desc);
            }

            return list;
        }

        /// <summary>
        /// 按字段类型转换单元格文字
        /// </summary>
        private static object ToValue(Type type, string text)
        {
            if (type == typeof(int))
            {
                return Util.Str2Int(text);
            }
            if (type == typeof(float))
            {
                // An empty cell becomes 0, and the invariant culture reads "1.5" the same on every
                // device.
                return string.IsNullOrEmpty(text) ? 0 : Convert.ToSingle(text, CultureInfo.InvariantCulture);
            }
            if (type == typeof(decimal))
            {
                return string.IsNullOrEmpty(text) ? 0M : Convert.ToDecimal(text, CultureInfo.InvariantCulture);
            }
            if (type == typeof(List<int>))
            {
                return Util.Str2IntList(text);
            }
            if (type.IsEnum)
            {
                // Enum cells must hold a member name exactly; an empty or unknown name throws.
                return Enum.Parse(type, text);
            }
            // Any other field type receives the raw cell text.
            return text;
        }

        public CarDesc GetCarDesc(int id)
        {
            return m_CarList.Find(p => p.ID == id);
        }

        public CarDesc GetCarDescByIconId(int iconId)
        {
            // Returns the first car whose icon matches when several share one.
            return m_CarList.Find(p => p.icon == iconId);
        }

        public List<CarDesc> GetCarDescList()
        {
            // The cached list itself is returned, so a caller's changes are seen by every later
            // lookup.
            return m_CarList;
        }

        public ConfDesc GetConfDesc(string key)
        {
            return m_ConfList.Find(p => p.Key == key);
        }

        public FreeFonusDesc GetFreeFonusDesc(int id)
        {
            return m_FreeFonusList.Find(p => p.id == id);
        }

        public List<FreeFonusDesc> GetFreeFonusDescList()
        {
            return m_FreeFonusList;
        }

        public GridDesc GetGridDesc(int id)
        {
            return m_GridList.Find(p => p.ID == id);
        }

        public GridGroupDesc GetGridGroupDesc(int id)
        {
            return m_GridGroupList.Find(p => p.ID == id);
        }

        public GridResDesc GetGridResDesc(int id)
        {
            return m_GridResList.Find(p => p.ID == id);
        }

        public List<HintDesc> GetHintDescList()
        {
            return m_HintList;
        }

        public ItemDesc GetItemDesc(int id)
        {
            return m_ItemList.Find(p => p.ID == id);
        }

        public List<ItemDesc> GetItemDescList()
        {
            return m_ItemList;
        }

        public List<PrizeDesc> GetPrizeDescList()
        {
            return m_PrizeList;
        }

        /// <summary>
        /// 关卡的地图，id 即关卡
        /// </summary>
        public RoadDesc GetRoadDesc(int id)
        {
            return m_RoadList.Find(p => p.ID == id);
        }

        public SceneColorDesc GetSceneColorDesc(int id)
        {
            return m_SceneColorList.Find(p => p.ID == id);
        }

        public List<SoundDesc> GetSoundDescList()
        {
            return m_SoundList;
        }

        public TranslationDesc GetTranslationDesc(string key)
        {
            return m_TranslationList.Find(p => p.key == key);
        }

        public List<WeatherDesc> GetWeatherDescList()
        {
            return m_WeatherList;
        }
    }
}
