/*
 * Pop-up page that flips the player's sound and vibration flags in Global.gPlayerData. It shows an
 * "off" marker for each flag that is false. Awake wires the three buttons once, and Refresh syncs
 * both markers from the stored flags. Each click toggles one flag and updates only that flag's
 * marker. Active asks for a native interstitial ad and, in its callback, a waterfall patch ad, and
 * Hide asks to close the patch ad.
 */
using DG.Tweening;
using UnityEngine;


/// <summary>
/// Settings pop-up that toggles sound and vibration; it opens with a DoTween transition.
/// </summary>
public class UISetting : UIPage
{
    public static UISetting Ins;
    public UISetting() : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UISetting";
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
        // The patch ad request sits inside the callback given to the interstitial request, not
        // beside it.
        AdsMgr.ins.RequestNativeInterstitialAd(() =>
        {
            AdsMgr.ins.RequestAds(AdsMgr.AdsType.ShowWaterFallPatch, AdsMgr.ins.m_PatchAdParam);
        });
    }
    public override void Hide()
    {
        base.Hide();
        // Uses the same m_PatchAdParam as Active, so the patch ad asked for there is closed on
        // every hide.
        AdsMgr.ins.RequestAds(AdsMgr.AdsType.CloseWaterFallPatch, AdsMgr.ins.m_PatchAdParam);
    }
    void RegisterCompents()
    {
        RegistBtnAndClick("layout/music", OnClickMusic);
        RegistBtnAndClick("layout/vibrate", OnClickVibrate);
        RegistBtnAndClick("btnClose", OnClickClose);
    }
    void RegisterEvents()
    {

    }
    public override void Refresh()
    {
        base.Refresh();
        
        // The "off" child is active only when its flag is false; for example, with PlaySound false
        // the music marker shows.
        transform.Find("layout/music/off").gameObject.SetActive(!Global.gPlayerData.PlaySound);
        transform.Find("layout/vibrate/off").gameObject.SetActive(!Global.gPlayerData.IsShake);
    }
    void OnClickMusic(string str)
    {
        // The flag is flipped first and the marker then reads the new value, so the two stay in
        // step after each click.
        Global.gPlayerData.PlaySound = !Global.gPlayerData.PlaySound;
        transform.Find("layout/music/off").gameObject.SetActive(!Global.gPlayerData.PlaySound);
    }
    void OnClickVibrate(string str)
    {
        Global.gPlayerData.IsShake = !Global.gPlayerData.IsShake;
        transform.Find("layout/vibrate/off").gameObject.SetActive(!Global.gPlayerData.IsShake);
    }

    void OnClickClose(string str)
    {
        PageMgr.ClosePage(this);
    }
}
