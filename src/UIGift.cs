/*
 * Pop-up that offers a gift-box car for a reward video. Events set the offered car and its sprite
 * and fill a timer bar clamped to 0..1. Each Refresh hides the give-up button for 2 seconds. A
 * claim runs the video; its callback unlocks the car, shows the new-car page and tells UIHome to
 * update the gift box.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIGift : UIPage
{
    #region attr
    public static UIGift Ins = null;
    /// <summary>
    /// Set by the RefreshGiftBoxCar event; -1 until then.
    /// </summary>
    private int carId = -1;
    #endregion

    #region default
    public UIGift() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIGift";
    }
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        Ins = this;
        RegisterCompents();
        RegisterEvents();
    }
    public override void Active()
    {
        base.Active();
    }
    #endregion

    #region private
    private void RegisterCompents()
    {
        RegistBtnAndClick("btnGiveUp", OnClickGiveUp);
        RegistBtnAndClick("btnClaim", OnClickClaim);
    }
    private void RegisterEvents()
    {
        EventManager.Add<int>(EventEnum.RefreshGiftBoxCar, RefreshCar);
        EventManager.Add<float>(EventEnum.RefreshGiftBoxCarTime, RefreshTime);
    }
    public override void Refresh()
    {
        base.Refresh();

        // Give-up stays hidden for 2 s after each refresh, and the delay runs on LoadingMgr.Inst.
        RegistCompent<Button>("btnGiveUp").gameObject.SetActive(false);
        LoadingMgr.Inst.StartCoroutine(this.CorDelay(() =>
        {
            RegistCompent<Button>("btnGiveUp").gameObject.SetActive(true);
        }));
    }
    private IEnumerator CorDelay(System.Action cb)
    {
        yield return new WaitForSeconds(2f);
        if (cb != null)
        {
            cb();
        }
    }
    private void RefreshCar(int id)
    {
        carId = id;
        var carAttribute = DataMgr.Ins.GetCarAttribute(id);
        Sprite sprite = carAttribute.GetCarModelDefaultSprite();
        Image img = RegistCompent<Image>("car");
        img.sprite = sprite;
    }
    public void RefreshTime(float value)
    {
        Image img = RegistCompent<Image>("progBk/prog");
        // Clamps to 0..1, e.g. 1.3 fills the bar and -0.2 empties it.
        img.fillAmount = Mathf.Clamp(value, 0, 1);
    }
    private void OnClickGiveUp(string str)
    {
        PageMgr.ClosePage(this);
        AdsMgr.ins.RequestNativeInterstitialAd(null);
    }
    private void OnClickClaim(string str)
    {
        AdsMgr.ins.RequestRewardVideoAd(() => 
        {
            OnClickClaimCallBack();
        });
    }

    /// <summary>
    /// Runs only from the reward-video callback and unlocks the car stored by the last
    /// RefreshGiftBoxCar.
    /// </summary>
    private void OnClickClaimCallBack()
    {
        PageMgr.ClosePage(this);
        CarAttribute carAttribute = DataMgr.Ins.GetCarAttribute(carId);
        carAttribute.isUnlock = true;
        PageMgr.ShowPage<UINewNewCar>();
        EventManager.Trigger(EventEnum.RefreshNewNewCar, carAttribute.carId);
        UIHome.Ins.OnRefreshGiftBoxStatus();
    }
    #endregion
}
