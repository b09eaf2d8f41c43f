/*
 * Pop-up loaded from UIPrefab/UIPrivate; clicking btnContinue closes it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIPrivate : UIPage
{
    public UIPrivate() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIPrivate";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        RegistBtnAndClick("btnContinue", (string str) => { PageMgr.ClosePage(this);});
    }
}
