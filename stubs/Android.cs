// Stands in for UnityEngine.AndroidJavaClass / AndroidJavaObject (the device's Java side over JNI). There is
// no device: calls do nothing and results are default; a static object field gives a blank Java object, so
// the caller's later calls on it do nothing too.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        /// <summary>The Java class this stands for.</summary>
        internal readonly string className;

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("[android] " + className + "." + methodName + " (no device)");
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
            }
            return default(FieldType);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
