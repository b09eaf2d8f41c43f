/*
 * Pop-up that shows a car and unlocks it when Claim is pressed. OnUnlockNewCar stores the car id
 * and shows its default model sprite, and carId stays -1 until it is called. Claim sets that car's
 * isUnlock, shows UINewNewCar, fires RefreshNewNewCar with the car's id and closes this page.
 * Continue closes without unlocking.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIUnlockNewCar : UIPage
{
    public static UIUnlockNewCar Ins;
    public int carId = -1;
    public UIUnlockNewCar() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIUnlockNewCar";
    }
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        Ins = this;
        RegisterCompents();
        RegisterEvents();
    }
    void RegisterCompents()
    {

        RegistBtnAndClick("btnClaim", OnClickUnlock);


        RegistBtnAndClick("btnContinue", OnClickContinue);
    }
    void RegisterEvents()
    {

    }
    public override void Refresh()
    {
        base.Refresh();

    }
    void OnUnlockNewCar(int id)
    {
        carId = id;
        transform.Find("car").GetComponent<Image>().sprite = DataMgr.Ins.GetCarAttribute(id).GetCarModelDefaultSprite(); 
    }
    void OnClickContinue(string str)
    {
        PageMgr.ClosePage(this);
    }
    void OnClickUnlock(string str)
    {
        OnClickUnlockCallBack();
    }


    void OnClickUnlockCallBack()
    {
        CarAttribute car = DataMgr.Ins.GetCarAttribute(carId);
        car.isUnlock = true;
        PageMgr.ShowPage<UINewNewCar>();
        // Fired after UINewNewCar is shown, passing the id of the car just unlocked.
        EventManager.Trigger(EventEnum.RefreshNewNewCar, car.carId);
        PageMgr.ClosePage(this);
    }
}
