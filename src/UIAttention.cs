/*
 * Shows a fixed page, then after two seconds opens the loading page and closes itself. The delay
 * coroutine runs on AdsMgr.ins, so that instance has to exist when this page wakes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIAttention:UIPage
{
    public UIAttention() : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIAttention";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        AdsMgr.ins.StartCoroutine(CorDelayToLoad());
    }

    IEnumerator CorDelayToLoad()
    {
        yield return new WaitForSeconds(2.0f);

        PageMgr.ShowPage<UILoading>();
        PageMgr.ClosePage<UIAttention>();
    }
}
