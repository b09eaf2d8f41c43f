/*
 * Wraps an effect GameObject together with the particle systems found under it when the wrapper is
 * built. Active shows the object, or restarts every system if it is already shown. Disable clears
 * and stops the systems but leaves the object active. Clone instantiates a copy and scans it
 * again.
 */
using UnityEngine;
public class EffectBase
{
    GameObject obj;
    ParticleSystem[] AllParInChildren;
    int MaxN;
    public EffectBase(GameObject go)
    {
        // Only particle systems active at construction are collected, so systems on children
        // inactive at that moment are never played or stopped.
        obj = go; this.AllParInChildren = go.GetComponentsInChildren<ParticleSystem>(false); MaxN = AllParInChildren.Length;
    }
    public EffectBase Clone()
    {
        return new EffectBase(GameObject.Instantiate(gameObject));
    }

    //激活特效，如果已经激活，则PLAY 
    public void Active()
    {
        if (!obj.activeSelf)
        {
            obj.SetActive(true);
        }
        else
        {
            for (int i = 0; i < MaxN; i++)
            {
                AllParInChildren[i].Play();
            }
        }
    }
    //停止特效
    public void Disable()
    {
        for (int i = 0; i < MaxN; i++)
        {
            AllParInChildren[i].Clear();
            AllParInChildren[i].Stop();
        }
    }
    public GameObject gameObject { get { return obj; } }
}
