/*
 * Shows one product cell in the diamond shop list. Init finds the child labels and button by path,
 * hides the promotion and hot icons, and wires the button. updateItem ties the cell to one entry
 * of the shop list, or hides the cell when the index is past the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondShopItem : ItemCell
{
    private Text nameText;
    private Text promotionNameText;
    private Text priceText;
    private GameObject promotionObj;
    private GameObject hotObj;
    private Button shopButton;

    private UIDiamondShopMgr.ProductItem data;

    public override void Init(GameObject go)
    {
        base.Init(go);

        nameText = transform.Find("name").GetComponent<Text>();
        promotionNameText = transform.Find("PromotionIcon/PromotionName").GetComponent<Text>();
        priceText = transform.Find("ShopButton/priceText").GetComponent<Text>();

        shopButton = transform.Find("ShopButton").GetComponent<Button>();

        promotionObj = transform.Find("PromotionIcon").gameObject;
        promotionObj.SetActive(false);

        hotObj = transform.Find("HotIcon").gameObject;
        hotObj.SetActive(false);

        // The lambda means each click calls onBuyClick on this cell instance.
        shopButton.onClick.AddListener(() => { onBuyClick(); });
    }

    private void onBuyClick()
    {
            // Plays the menu click sound and then shows the UIMask page.
            SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01, false, 1f);
            PageMgr.ShowPage<UIMask>();
    }

    public override void updateItem(int index)
    {
        base.updateItem(index);

        var list = UIDiamondShopMgr.GetInstance().GetShopList();

        // Example: with 3 products, index 3 is greater than 2, so the cell is hidden.
        if (index > list.Count - 1)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        data = list[index];

        // Shows "X" followed by the diamond amount for the product's type.
        nameText.text = "X" + UIDiamondShopMgr.GetInstance().GetDiamondByType(data.type);
        // The price text comes from the product's store metadata, already formatted for the
        // player's locale.
        priceText.text = data.data.metadata.localizedPriceString;
    }
}
