/*
 * Gives each MonoBehaviour subclass one instance kept across scene loads. Ins looks for an
 * existing component in the scene and creates a named object carrying it if none exists, while
 * Awake registers the first instance and destroys later duplicates.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _ins;
    public static T Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = GameObject.FindObjectOfType<T>();
                // With more than one instance present, Ins logs an error and returns the first one
                // found.
                if (GameObject.FindObjectsOfType<T>().Length > 1)
                {
                    Debug.LogErrorFormat("{0}{1}", "More tran 1 ! type: ", typeof(T).Name);
                    return _ins;
                }
                if (_ins == null)
                {
                    //创建游戏对象 赋名字
                    GameObject go = new GameObject(typeof(T).Name);
                    //并且将脚本挂载上去
                    _ins = go.AddComponent<T>();
                    //保证地图切换时 唯一性
                    GameObject.DontDestroyOnLoad(go);
                }
            }
            return _ins;
        }

    }
    protected virtual void Awake()
    {
        // Ins may have found this instance already, when another script's Awake ran first.
        if (_ins == null || _ins == this)
        {
            _ins = this as T;
            this.gameObject.name = typeof(T).Name;
            GameObject.DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    protected virtual void OnDestroy()
    {
        // Clearing on destroy makes the next Ins access search for or create an instance again.
        if (_ins)
        {
            _ins = null;
        }
    }

    public virtual void Initialization()
    {

    }
}
