/*
 * One day tile of the sign-in strip: Init stores the day number and reward text, and Refresh marks
 * the tile against the player's signed-in day count. Init has to run before Refresh, or day is
 * still 0.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 签到
/// </summary>
public class SignInItem : MonoBehaviour
{
    private Text dayTxt;
    private Text numTxt;
    private GameObject signedInFlag;
    private GameObject curDay;

    private int day;

    private void Awake()
    {
        dayTxt = transform.Find("dayTxt").GetComponent<Text>();
        numTxt = transform.Find("num").GetComponent<Text>();
        signedInFlag = transform.Find("signedInFlag").gameObject;
        transform.Find("signedInFlag/txt").GetComponent<Text>().SetText("signIned");
        curDay = transform.Find("curDayImg").gameObject;
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="canSignIn"></param>
    public void Refresh(bool canSignIn)
    {
        // With signInDays 2, days 1 and 2 show the signed flag, and day 3 is highlighted only when
        // signing in is currently allowed.
        signedInFlag.SetActive(day <= Global.gPlayerData.signInDays);
        curDay.SetActive(canSignIn&& day == Global.gPlayerData.signInDays + 1);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="daysloginDesc"></param>
    public void Init(daysloginDesc daysloginDesc)
    {
        day = daysloginDesc.day;
        dayTxt.SetText("dayIndex", day.ToString());
        numTxt.text = $"x{daysloginDesc.reward}";
    }
}
