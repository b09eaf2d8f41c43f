using UnityEngine;
using System;
using System.Reflection;

/// <summary>
/// A plain class singleton, built by reflection through a non-public parameterless constructor.
/// </summary>
public abstract class Singleton<T> where T : Singleton<T>
{
    private static T _ins;
    public static T Ins
    {
        get
        {
            if (Singleton<T>._ins == null)
            {
                ConstructorInfo[] GetCtorInfos = typeof(T).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic);
                ConstructorInfo ParameterlessCtorInfo = Array.Find(GetCtorInfos, c => c.GetParameters().Length == 0);
                // If T only has public or parameterised constructors, nothing is created and Ins
                // stays null.
                if (ParameterlessCtorInfo != null)
                {
                    Singleton<T>._ins = ParameterlessCtorInfo.Invoke(null) as T;
                }
            }
            return Singleton<T>._ins;
        }
    }
}
