/*
 * Fixed info page that lists every prize row. It clones a template item once per row and fills
 * each clone through SpinInfoItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWheelInfo:UIPage
{
    private GameObject itemPrefab;

    public UIWheelInfo() : base(UIType.Fixed, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIWheelInfo";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registCompents();
        // InitData runs only once, in Awake, so the list shows the table as it was at first load.
        InitData();
    }

    void registCompents()
    {
        RegistBtnAndClick("CloseBtn", OnCloseClick);

        // The template item1 stays in the hierarchy. Clones are added under the same parent, after
        // it.
        itemPrefab = transform.Find("items/item1").gameObject;
        
        RegistCompent<UnityEngine.UI.Text>("TitleLabel").SetText("Lotteryprobability");

    }

    void InitData()
    {
        List<PrizeDesc> prizeList = Game.TableMgr.GetInstance().GetPrizeDescList();
        for (int i = 0; i < prizeList.Count; i++)
        {
            GameObject go = GameObject.Instantiate(itemPrefab, itemPrefab.transform.parent);
            SpinInfoItem spinItem = go.AddComponent<SpinInfoItem>();
            spinItem.Init(prizeList[i]);
        }
    }

    void OnCloseClick(string obj)
    {
        PageMgr.ClosePage<UIWheelInfo>();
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
