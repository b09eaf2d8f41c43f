/*
 * Extension helpers that set translated text, format coin amounts, convert direction vectors to
 * Euler angles, wrap angles, add components only when missing and set layers recursively.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 扩展方法：翻译文本、金币格式、角度、组件和层
/// </summary>
public static class ExtendTool
{
    /// <summary>
    /// 按翻译键设置文本，有参数时格式化
    /// </summary>
    public static void SetText(this Text text, string key, params object[] args)
    {
        string str = Util.GetTransLationText(key);
        // Formatting happens only when arguments are given, so keys whose text has literal braces
        // are safe without arguments.
        text.text = args.Length > 0 ? string.Format(str, args) : str;
    }

    public static void FormatCoin(Text text, decimal coin, int decimals = 0)
    {
        text.text = GetFormatCoin(coin, decimals);
    }

    public static void FormatCoin(InputField input, decimal coin, int decimals = 0)
    {
        input.text = GetFormatCoin(coin, decimals);
    }

    /// <summary>
    /// 千位分隔，保留 decimals 位小数，如 12345 → "12,345"
    /// </summary>
    public static string GetFormatCoin(decimal coin, int decimals)
    {
        // With the invariant culture the grouping is a comma and the decimal mark a dot on every
        // device; GetFormatCoin(1234.5M, 2) gives "1,234.50".
        return coin.ToString("N" + decimals, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 朝向转欧拉角（同 Quaternion.LookRotation(forward).eulerAngles，0~360）
    /// </summary>
    public static Vector3 ForwardToAngle(Vector3 forward)
    {
        // Yaw from x and z: forward (1,0,0) gives 90 and (0,0,-1) gives 180.
        float y = Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
        // Pitch is negative when pointing up: (0,1,1) gives -45, stored as 315.
        float x = -Mathf.Atan2(forward.y, Mathf.Sqrt(forward.x * forward.x + forward.z * forward.z)) * Mathf.Rad2Deg;
        return new Vector3((x + 360f) % 360f, (y + 360f) % 360f, 0f);
    }

    /// <summary>
    /// 各分量角度转到 -180~180
    /// </summary>
    public static Vector3 AngleBetween180(Vector3 angle)
    {
        return new Vector3(To180(angle.x), To180(angle.y), To180(angle.z));
    }

    static float To180(float a)
    {
        // C#'s % keeps the sign of the dividend. So 370 becomes 10, 270 becomes -90 and -270
        // becomes 90, while exactly ±180 stays unchanged.
        a %= 360f;
        if (a > 180f)
        {
            a -= 360f;
        }
        else if (a < -180f)
        {
            a += 360f;
        }
        return a;
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }

    /// <summary>
    /// 设置物体及所有子物体的层
    /// </summary>
    public static void ChangeLayer(this GameObject go, int layer)
    {
        // The true argument includes inactive children, and the object itself is in the list.
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = layer;
        }
    }
}
