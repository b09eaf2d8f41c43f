/*
 * A fixed page for driving. While it is active, touch down and up go straight to CarMgr, and
 * hiding clears all three touch callbacks so touches stop reaching it.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIFight : UIPage
{
    private Image bgImg;

    public UIFight() : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIFight";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        bgImg = RegistCompent<Image>("bg");
    }

    void OnUp(GameObject go)
    {
        CarMgr.GetInstance().OnUp();
    }

    void OnDown(GameObject go)
    {
        CarMgr.GetInstance().OnDown();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Active()
    {
        base.Active();

        // The first callback is left null; only down and up are routed.
        TouchTool.GetInstance().SetDelegete(null, CarMgr.GetInstance().OnDown, CarMgr.GetInstance().OnUp);
    }

    public override void Hide()
    {
        base.Hide();

        TouchTool.GetInstance().SetDelegete(null, null, null);
    }
}
