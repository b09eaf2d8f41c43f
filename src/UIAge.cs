/*
 * A pop-up page loaded from its prefab path with DoTween display mode, whose continue button
 * closes it.
 */
using DG.Tweening;
using UnityEngine;

public class UIAge : UIPage
{
    public UIAge() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIAge";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        this.RegistBtnAndClick("btnContinue", (str) =>
        {
            PageMgr.ClosePage(this);
        });
    }
}
