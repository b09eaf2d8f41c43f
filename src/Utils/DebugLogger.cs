/*
 * Wraps Debug.Log behind a flag: Log prints only while isDebugMode is true. The shared instance
 * comes from Singleton.
 */
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// 这个类在原来的UnityEngine.Debug.Log(log)方法上封装了一层
    /// 可以使用 public bool isDebugMode属性来控制是否需要打印log
    /// </summary>
    public class DebugLogger
    {
        public DebugLogger()
        {

        }

        public static DebugLogger GetInstance()
        {
            return Singleton<DebugLogger>.Instance;
        }

        /// <summary>
        /// An auto-property, so it starts false and nothing is logged until it is set.
        /// </summary>
        public bool isDebugMode { get; set; }

        public void Log(string logContent)
        {
            if (isDebugMode)
            {
                Debug.Log(logContent);
            }
        }
    }
}
