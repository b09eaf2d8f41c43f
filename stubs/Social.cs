// Stands in for UnityEngine.Social (the platform leaderboard, Game Center / Play Games): nobody is ever
// signed in, so a reported score is not sent and the callback hears false.
using System;

namespace UnityEngine
{
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            callback?.Invoke(false);
        }
    }
}
