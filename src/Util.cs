/*
 * Static helpers shared across the game. They cover translated text lookup by current language, a
 * device-model check for notched screens, and time strings. They also parse delimited strings into
 * number arrays, reparent transforms with optional resets of local values, and run AES-style ECB
 * encryption with Base64 text.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;


public class Util
{
    /// <summary>
    /// 获取 国际化 字符串   可用于替换字符串
    /// </summary>
    /// <param name="key"></param>
    /// <param name="formatStr"></param>
    /// <returns></returns>
    public static string GetTransLationText(string key,string formatStr = null)
    {
        // The current language picks one column of the translation row. For any language other
        // than these four, languageText stays null; then a formatStr makes string.Format throw
        // ArgumentNullException, and without one the method returns null.
        TranslationDesc desc = Game.TableMgr.GetInstance().GetTranslationDesc(key);
        string languageText = null;
        if (LoadingMgr.Inst.CurLanguageType == SystemLanguage.Chinese)
        {
            languageText = desc.chinese;
        }
        else if (LoadingMgr.Inst.CurLanguageType == SystemLanguage.Russian)
        {
            languageText = desc.russian;
        }
        else if (LoadingMgr.Inst.CurLanguageType == SystemLanguage.English)
        {
            languageText = desc.english;
        }
        else if (LoadingMgr.Inst.CurLanguageType == SystemLanguage.French)
        {
            languageText = desc.french;
        }

        string finalStr;
        if (formatStr !=null)
        {
            // formatStr fills the {0} placeholder. A row with {1} or higher throws
            // FormatException.
            finalStr = string.Format(languageText, formatStr);
        }
        else
        {
            finalStr = languageText;
        }

        return finalStr;
    }

    /// <summary>
    /// 此方法判断是否是刘海屏手机 （只支持iphoneX  Xs）
    /// </summary>
    /// <returns></returns>
    public static bool Flag_ExternScreen()
    {
        // Returns true only for an exact match with one of these six model identifiers; any other
        // device returns false.
        return SystemInfo.deviceModel.CompareTo("iPhone10,3")==0
               || SystemInfo.deviceModel.CompareTo("iPhone10,6")==0
               || SystemInfo.deviceModel.CompareTo("iPhone11,2")==0
               || SystemInfo.deviceModel.CompareTo("iPhone11,4")==0
               || SystemInfo.deviceModel.CompareTo("iPhone11,6")==0
               || SystemInfo.deviceModel.CompareTo("iPhone11,8")==0;
    }

    /// <summary>
    /// 获取当前的时间、格式：2019-08-16 18:24:08
    /// </summary>
    /// <returns></returns>
    public static string GetCurTimeStr()
    {
        DateTime curTime = DateTime.Now;

        // D2 pads each part to two digits, so month 8 becomes 08.
        string curTimeStr = string.Format("{0}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}", curTime.Year,
            curTime.Month, curTime.Day, curTime.Hour, curTime.Minute, curTime.Second);

        return curTimeStr;
    }

    public static string ChageSecondsToMinutes(int seconds)
    {
        // Minutes are not capped at 59. For example, 125 gives "02:05" and 3725 gives "62:05".
        int Minute = seconds / 60;
        int Second = seconds % 60;

        return $"{Minute:D2}:{Second:D2}";
    }

    public static string ChageSecondsbyMinutes(int seconds)
    {
        // Example: 3725 gives 1 hour, 125 % 3600 / 60 = 2 minutes and 3725 % 60 = 5 seconds, so
        // "01:02:05".
        int Hour = seconds / 3600;
        int Minute =(seconds %3600) / 60;
        int Second = seconds % 60;

        return $"{Hour:D2}:{Minute:D2}:{Second:D2}";
    }


    /// <summary>
    /// 数组转换常用方法
    /// </summary>
    /// <param name="str">需要转换的字符串</param>
    /// <param name="delimiter">分隔符</param>
    /// <returns></returns>
    public static float[] Str2FloatArray(string str, char delimiter = ',')
    {
        // Only the exact empty string returns an empty array; null throws at Split. Empty pieces
        // become 0, so "1,,2" gives [1, 0, 2].
        if (str == string.Empty)
        {
            return new float[0];
        }
        string[] temp = str.Split(delimiter);
        float[] result = new float[temp.Length];

        for (int i = 0; i < temp.Length; i++)
        {
            float value = Str2Float(temp[i]);
            result[i] = value;
        }
        return result;
    }

    public static float Str2Float(string str)
    {
        // InvariantCulture means "1.5" parses with a dot on any device locale. Text that is not a
        // number throws FormatException.
        return (!string.IsNullOrEmpty(str)) ? Convert.ToSingle(str, System.Globalization.CultureInfo.InvariantCulture) : 0;
    }

    public static int[] Str2IntArray(string str, char delimiter = ',')
    {
        if (str == string.Empty)
        {
            return new int[0];
        }

        string[] temp = str.Split(delimiter);
        int[] result = new int[temp.Length];

        for (int i = 0; i < temp.Length; i++)
        {
            int value = Str2Int(temp[i]);
            result[i] = value;
        }

        return result;
    }

    public static List<int> Str2IntList(string str, char delimiter = ',')
    {
        // There is no empty-string check here, so "" gives a list with a single 0.
        string[] temp = str.Split(delimiter);
        List<int> result = new List<int>();

        for (int i = 0; i < temp.Length; i++)
        {
            int value = Str2Int(temp[i]);
            result.Add(value);
        }
        return result;
    }

    public static int Str2Int(string str)
    {
        // int.Parse throws on text that is not a number or is out of the int range.
        return (!string.IsNullOrEmpty(str)) ? int.Parse(str) : 0;
    }

    public static decimal Str2Decimal(string str)
    {
        // Unlike Str2Float, this parses with the current culture.
        return (!string.IsNullOrEmpty(str)) ? Convert.ToDecimal(str) : 00M;
    }

    public static string[] Str2StringArray(string str, char delimiter = ',')
    {
        // "" gives an array with one empty string.
        string[] temp = str.Split(delimiter);
        return temp;        
    }

    /// <summary>
    /// 获取 国际化 字符串   可用于替换字符串
    /// </summary>
    /// <param name="key"></param>
    /// <param name="formatStr"></param>
    /// <returns></returns>
    public static string GetTranslationStr(string key,string formatStr = null)
    {
        // Same lookup as GetTransLationText, returning the result directly.
        TranslationDesc desc = Game.TableMgr.GetInstance().GetTranslationDesc(key);
        string languageText = null;
        if (LoadingMgr.Inst.CurLanguageType == SystemLanguage.Chinese)
        {
            languageText = desc.chinese;
        }
        else if (LoadingMgr.Inst.CurLanguageType == SystemLanguage.Russian)
        {
            languageText = desc.russian;
        }
        else if (LoadingMgr.Inst.CurLanguageType == SystemLanguage.English)
        {
            languageText = desc.english;
        }
        else if (LoadingMgr.Inst.CurLanguageType == SystemLanguage.French)
        {
                languageText = desc.french;
        }
        if (formatStr !=null)
        {
            return string.Format(languageText, formatStr);
        }
        return languageText;
    }

    #region 添加节点

    /// <summary>
    /// 添加节点 成功后会重设本地坐标 旋转 缩放
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="child"></param>
    public static void AddChild(Component parent, GameObject child)
    {
        // A null parent makes this a no-op.
        if (parent != null)
        {
            AddChild(parent.gameObject, child);
        }
    }
    
    /// <summary>
    /// 添加节点 成功后会重设本地坐标 旋转 缩放
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="child"></param>
    /// <param name="resetPosition">是否重设</param>
    /// <param name="resetScale">是否重设缩放</param>
    public static void AddChild(Component parent, GameObject child, bool resetPosition, bool resetScale)
    {
        if (parent != null)
        {
            AddChild(parent.gameObject, child,resetPosition,resetScale);
        }
    }
    /// <summary>
    /// 添加节点 成功后会重设本地坐标 旋转 缩放
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="child"></param>
    public static void AddChild(GameObject parent, GameObject child)
    {
        // Position and scale are both reset by default.
        AddChild(parent, child, true, true);
    }
    /// <summary>
    /// 添加节点 成功后会重设本地坐标 旋转 缩放
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="child"></param>
    /// <param name="resetPosition">是否重设</param>
    public static void AddChild(GameObject parent, GameObject child, bool resetPosition)
    {
        AddChild(parent, child, resetPosition, true);
    }
    /// <summary>
    /// 添加节点 成功后会重设本地坐标 旋转 缩放
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="child"></param>
    /// <param name="resetPosition">是否重设</param>
    /// <param name="resetScale">是否重设缩放</param>
    public static void AddChild(GameObject parent, GameObject child, bool resetPosition, bool resetScale)
    {
        // A null parent moves the child to the scene root. A null child does nothing.
        Transform parentTrans = (parent != null) ? parent.transform : null;
        Transform childTrans = (child != null) ? child.transform : null;

        SetParent(childTrans, parentTrans, resetPosition, resetScale);
    }
    /// <summary>
    /// 添加节点 成功后会重设本地坐标 旋转 缩放
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="child"></param>
    public static void AddChild(Transform parent, Transform child)
    {
        AddChild(parent, child, true, true);
    }
    /// <summary>
    /// 添加节点 成功后会重设本地坐标 旋转 缩放
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="child"></param>
    /// <param name="resetPosition">是否重设</param>
    public static void AddChild(Transform parent, Transform child, bool resetPosition)
    {
        AddChild(parent, child, resetPosition, true);
    }   
    /// <summary>
    /// 添加节点 成功后会重设本地坐标 旋转 缩放
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="child"></param>
    /// <param name="resetPosition">是否重设</param>
    /// <param name="resetScale">是否重设缩放</param>
    public static void AddChild(Transform parent, Transform child, bool resetPosition, bool resetScale)
    {
        SetParent(child, parent, resetPosition, resetScale);
    }

    #endregion

    #region 设置父节点
    /// <summary>
    /// 此方法会自动失去原来位置的控制权
    /// </summary>
    /// <param name="child"></param>
    /// <param name="parent"></param>
    public static void SetParent(GameObject child, GameObject parent)
    {
        if (child != null)
        {
            // parent must be non-null here; parent.transform on null throws.
            SetParent(child.transform, parent.transform);
        }

    }
    /// <summary>
    /// 此方法会自动失去原来位置的控制权
    /// </summary>
    /// <param name="child"></param>
    /// <param name="parent"></param>
    /// <param name="resetPosition">是否重设父节点后的坐标</param>
    /// <param name="resetScale">是否重新重设父节点后的缩放</param>
    public static void SetParent(Transform child, Transform parent, bool resetPosition, bool resetScale)
    {
        if (child != null)
        {
            // Local values are cached first because assigning parent keeps the world transform and
            // changes local values. Rotation is always zeroed, while position and scale are either
            // reset or restored from the cache.
            Vector3 childScaleCache = child.localScale;
            Vector3 childPositionCache = child.localPosition;
            child.parent = parent;
            child.localEulerAngles = Vector3.zero;
            child.localPosition = (resetPosition) ? Vector3.zero : childPositionCache;
            child.localScale = (resetScale) ? Vector3.one : childScaleCache;
        }
    }
    /// <summary>
    /// 此方法会自动失去原来位置的控制权
    /// </summary>
    /// <param name="child"></param>
    /// <param name="parent"></param>
    public static void SetParent(Transform child, Transform parent)
    {
        SetParent(child, parent, true, true);
    }
    /// <summary>
    /// 此方法会自动失去原来位置的控制权
    /// </summary>
    /// <param name="child"></param>
    /// <param name="parent"></param>
    /// <param name="resetPosition">是否重设父节点后的坐标</param>
    public static void SetParent(Transform child, Transform parent, bool resetPosition)
    {
        SetParent(child, parent, resetPosition, true);
    }
    #endregion

    #region 加密解密
    // 加密  不能直接加密中文（会乱码不可用） 需要将中文转为UTF8再转换为字符串
    public static string Encrypt(string Text, string sKey)
    {
        // The UTF-8 key bytes must be 16, 24 or 32 bytes long, or setting Key throws
        // CryptographicException. ECB mode uses no IV, so equal input and key always give the same
        // output.
        byte[] keyArray = System.Text.UTF8Encoding.UTF8.GetBytes(sKey);
        ICryptoTransform ct;

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ct = rDel.CreateEncryptor();
        byte[] toEncryptArray = System.Text.UTF8Encoding.UTF8.GetBytes(Text);
        byte[] resultArray = ct.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    // 解密
    public static string Decrypt(string Text, string sKey)
    {
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(sKey);
        ICryptoTransform ct;
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ct = rDel.CreateDecryptor();
        // The input must be Base64 text produced by Encrypt with the same key.
        byte[] toEncryptArray = Convert.FromBase64String(Text);
        byte[] resultArray = ct.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return UTF8Encoding.UTF8.GetString(resultArray);
    }
    #endregion
}
