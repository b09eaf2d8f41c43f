/*
 * Gives one lazily created instance of T per closed type. The first get creates it under a lock;
 * the setter can replace or clear it.
 */
namespace Utils
{
    //-----------------------------------------------------------------
    // Desc: 单件模板。
    //-----------------------------------------------------------------
    public class Singleton<T> where T : class, new()
    {
        //---------------------------------------------
        // 构造
        //---------------------------------------------
        private Singleton()
        {
        }

        //---------------------------------------------
        // 获得单件唯一方法
        //---------------------------------------------
        public static T Instance
        {
            // Assigning null makes the next get create a fresh instance.
            set => s_instance = value;
            get
            {
                // The second null check inside the lock stops two threads that both saw null from
                // creating two instances.
                if (s_instance == null)
                {
                    lock (s_synclock)
                    {
                        if (s_instance == null)
                        {
                            s_instance = new T();
                        }
                    }
                }

                return s_instance;
            }
        }

        private static readonly object s_synclock = new object();
        private static T s_instance;
    }
}
