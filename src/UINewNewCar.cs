/*
 * Pop-up that shows a car: the RefreshNewNewCar event sets the newCar image to that car's default
 * sprite, and Continue closes the page.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINewNewCar : UIPage
{
    public static UINewNewCar Ins;

    public UINewNewCar() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UINewNewCar";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        Ins = this;
        RegisterCompents();
        RegisterEvents();
    }
    
    // 注册组件
    void RegisterCompents()
    {
        RegistBtnAndClick("btnContinue", OnClickContinue);
    }

    //注册事件
    void RegisterEvents()
    {
        EventManager.Add<int>(EventEnum.RefreshNewNewCar,RefreshNewCar);
    }

    public void RefreshNewCar(int id)
    {
        // The image is looked up again on every event instead of being kept in a field.
        Image image=RegistCompent<Image>("newCar");
        image.sprite= DataMgr.Ins.GetCarAttribute(id).GetCarModelDefaultSprite();
    }

    void OnClickContinue(string str)
    {
        PageMgr.ClosePage(this);
    }
    
}
