/*
 * Installs Resources.Load as PageMgr's synchronous UI loader; the static flag makes repeated calls
 * do nothing.
 */
using UnityEngine;
using Game;

public class UIBind : MonoBehaviour
{
    static bool isBind = false;

    public static void Bind()
    {
        if (!isBind)
        {
            isBind = true;

            PageMgr.delegateSyncLoadUI = Resources.Load;
        }
    }

}
