/*
 * Lazily builds one instance of a plain class by reflection, invoking its non-public parameterless
 * constructor on the first access to Ins. Public constructors are not searched, so if T lacks a
 * non-public parameterless one, Ins stays null.
 */
using UnityEngine;
using System;
using System.Reflection;

public abstract class Singleton<T> where T : Singleton<T>
{
    private static T _ins;
    public static T Ins
    {
        get
        {
            if (_ins == null)
            {
                ConstructorInfo[] ctors = typeof(T).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic);
                ConstructorInfo parameterlessCtor = Array.Find(ctors, c => c.GetParameters().Length == 0);
                if (parameterlessCtor != null)
                {
                    _ins = parameterlessCtor.Invoke(null) as T;
                }
            }
            return _ins;
        }
    }
}
