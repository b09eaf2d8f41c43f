/*
 * Static values shared across scenes; CheckGameEndTimes returns true only when the end count is
 * exactly 3, resetting it to 0.
 */
using UnityEngine;

public class GlobalData : MonoBehaviour
{
    public static int curGameEndTimes = 0;
    public static int curUseCarId = 0;
    public static bool CheckGameEndTimes()
    {
        if (curGameEndTimes == 3)
        {
            curGameEndTimes = 0;
            return true;
        }
        return false;
    }
}
