/*
 * Pops up the diamond shop with a scroll list. The list is sized once in Awake from the shop
 * manager's item count and only refreshed afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIDiamondShop : UIPage
{
    public UIDiamondShop()
        : base(UIType.PopUp, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIDiamondShop";
    }
    private Button m_CloseBtn;
    private VerticalScrollMove _UiList;
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        m_CloseBtn = RegistBtnAndClick("CloseBtn", OnCloseBtn);
        this.RegistCompent<Text>("TitleLabel").SetText("diamondShop");
        _UiList = this.RegistCompent<VerticalScrollMove>("ScrollView");
        // Read only once, so products that load after Awake do not change the row count.
        int dataCount = UIDiamondShopMgr.GetInstance().GetShopList().Count;
        _UiList.InitListData<DiamondShopItem>(dataCount);
    }

    private void OnCloseBtn(string obj)
    {
        PageMgr.ClosePage<UIDiamondShop>();
    }

    public override void Refresh()
    {
        base.Refresh();
        // Guards against a refresh when the scroll view component was not found.
        if (_UiList!=null)
        {
            _UiList.Refresh();
        }
      
    }

    public override void Active()
    {
        base.Active();
    }

    public override void Hide()
    {
        base.Hide();
    }

}
