/*
 * Keeps a static map from an event name to the handlers registered for it. Each handler is stored
 * as its target object, its MethodInfo and its parameter count. Add appends entries, and Remove
 * drops every entry that matches target, method and count. Trigger calls, by reflection, each
 * handler whose parameter count equals the number of arguments passed. The map is shared by the
 * whole program, and entries stay until they are removed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class EventManager
{

    /// <summary>
    /// Lists are created on first Add, and they stay in the map even after their last handler is
    /// removed.
    /// </summary>
    private static Dictionary<string, List<Events>> FuncDict = new Dictionary<string, List<Events>>();

    #region ADD

    public static void Add(string key, Action func)
    {
        // For a static method func.Target is null, and null is then stored as the target.
        Add(key, func.Target, func.Method, 0);
    }

    public static void Add<T1>(string key, Action<T1> func)
    {
        Add(key, func.Target, func.Method, 1);
    }

    public static void Add<T1, T2>(string key, Action<T1, T2> func)
    {
        Add(key, func.Target, func.Method, 2);
    }

    public static void Add<T1, T2, T3>(string key, Action<T1, T2, T3> func)
    {
        Add(key, func.Target, func.Method, 3);
    }

    public static void Add<T1, T2, T3, T4>(string key, Action<T1, T2, T3, T4> func)
    {
        Add(key, func.Target, func.Method, 4);
    }

    static void Add(string key, object target, MethodInfo metod, int paramNum)
    {
        List<Events> list = null;

        if (!FuncDict.TryGetValue(key, out list))
        {
            list = new List<Events>();
            FuncDict[key] = list;
        }

        var temp = new Events();
        temp.info = metod;
        temp.Target = target;
        temp.ParamCount = paramNum;
        // Duplicates are not checked, so a handler added twice runs twice on each Trigger.
        FuncDict[key].Add(temp);
    }

    #endregion

    #region REMOVE

    public static void Remove(string key, Action func)
    {
        Remove(key, func.Target, func.Method, 0);
    }

    public static void Remove<T1>(string key, Action<T1> func)
    {
        Remove(key, func.Target, func.Method, 1);
    }

    public static void Remove<T1, T2>(string key, Action<T1, T2> func)
    {
        Remove(key, func.Target, func.Method, 2);
    }

    public static void Remove<T1, T2, T3>(string key, Action<T1, T2, T3> func)
    {
        Remove(key, func.Target, func.Method, 3);
    }

    public static void Remove<T1, T2, T3, T4>(string key, Action<T1, T2, T3, T4> func)
    {
        Remove(key, func.Target, func.Method, 4);
    }

    static void Remove(string key, object target, MethodInfo method, int paramNum)
    {
        List<Events> list = null;

        // Matches are gathered first because removing from the list while iterating over it with
        // foreach would throw.
        List<Events> tempList = new List<Events>();
        if (FuncDict.TryGetValue(key, out list))
        {
            foreach (var temp in list)
            {
                // The target is compared by reference, so a different instance of the same class
                // with the same method does not match.
                if (temp.Target == target && temp.info == method && paramNum == temp.ParamCount)
                {
                    tempList.Add(temp);
                }
            }

            if (tempList.Count > 0)
            {
                foreach (var temp in tempList)
                {
                    // Each matching entry is removed once, so a handler added twice is fully
                    // removed by a single Remove call.
                    list.Remove(temp);
                }

                tempList.Clear();
            }
        }
    }

    #endregion

    #region TRIGGER

    public static void Trigger(string key)
    {
        TriggerFinal(key);
    }

    public static void Trigger<T1>(string key, T1 t1)
    {
        TriggerFinal(key, t1);
    }

    public static void Trigger<T1, T2>(string key, T1 t1, T2 t2)
    {
        TriggerFinal(key, t1, t2);
    }

    public static void Trigger<T1, T2, T3>(string key, T1 t1, T2 t2, T3 t3)
    {
        TriggerFinal(key, t1, t2, t3);
    }

    public static void Trigger<T1, T2, T3, T4>(string key, T1 t1, T2 t2, T3 t3, T4 t4)
    {
        TriggerFinal(key, t1, t2, t3, t4);
    }

    static void TriggerFinal(string key, params object[] objlist)
    {
        List<Events> list = null;
        if (FuncDict.TryGetValue(key, out list))
        {
            // Handlers are matched by argument count only. Trigger<int>("k", 5) calls every
            // handler with ParamCount 1, and a handler whose parameter type does not accept an int
            // makes Invoke throw.
            int num = objlist.Length;
            // A copy, so a handler may add or remove listeners of this key while it runs.
            foreach (var temp in list.ToArray())
            {
                if (temp.ParamCount == num)
                {
                    temp.Trigger(objlist);
                }
            }
        }
    }

    #endregion

}

/// <summary>
/// A struct, so list.Remove finds entries by comparing all three fields.
/// </summary>
public struct Events
{
    public MethodInfo info;
    public object Target;
    public int ParamCount;

    public void Trigger(params object[] objList)
    {
        // MethodInfo.Invoke wraps a handler's exception in TargetInvocationException, which ends
        // the current TriggerFinal loop before any later handlers run.
        info.Invoke(Target, objList);
    }
}
