/*
 * Exposes the loaded player data through a static field that Init sets.
 */
using UnityEngine;

/// <summary>
/// Game Global.
/// </summary>
public static class Global
{
    public static PlayerData gPlayerData;

    public static void Init()
    {
        gPlayerData = LoadingMgr.Inst.gPlayerData;
    }
}
