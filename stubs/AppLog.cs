// Stands in for AppLog, the analytics SDK's entry point: nothing is sent; each call is logged.
using UnityEngine;

public static class AppLog
{
    /// <summary>The SDK's "app came back to the front" report.</summary>
    public static void OnResume()
    {
        Debug.Log("[AppLog] OnResume");
    }
}
