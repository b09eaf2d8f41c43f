/*
 * A shop row for one item. updateItem binds the cell to an index in ItemMgr's list and shows the
 * price, bought or locked state from that entry's curType. onBuyClick charges the price and
 * records the item in the player's purchase counts, which ShopMgr.GetOtherShopBuff reads to find
 * active buffs. The refresh event afterwards lets the list rebind its rows with their new states.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopOtherItem : ItemCell
{
	private Text descText;
	private Text nameText;
	private Button shopButton;
	private Text priceText;
	private Text lockText;
	private Image diamondIconImg;
	private Image m_Icon;
	private Text m_numTxt;
	private Text m_BuyText;

	private ItemMgr.BuyTypeEnum curState;
	private ItemMgr.Item itemData;

	public override void Init(GameObject go)
	{
		base.Init(go);
		nameText = transform.Find("name").GetComponent<Text>();
		descText = transform.Find("desc").GetComponent<Text>();
		shopButton = transform.Find("ShopButton").GetComponent<Button>();
		shopButton.onClick.AddListener(() =>
		{
			onBuyClick();
		});
		priceText = transform.Find("ShopButton/priceText").GetComponent<Text>();
		lockText = transform.Find("descText").GetComponent<Text>();
		lockText.SetText("unLock");

		diamondIconImg = transform.Find("ShopButton/DiamondIcon").GetComponent<Image>();
		m_Icon = transform.Find("icon").GetComponent<Image>();
		m_numTxt = transform.Find("num").GetComponent<Text>();
		m_BuyText = transform.Find("buyText").GetComponent<Text>();
		m_BuyText.SetText("buyed");
	}

	/// <summary>
	/// 购买道具
	/// </summary>
	private void onBuyClick()
	{
		SoundMgr.GetInstance().Play2DSound(AudioType.umenucl01);
		// Check and spend happen together; a first purchase adds the ID with count 1, later
		// purchases increment it.
		if (Global.gPlayerData.JudgeMoneyIsFull(itemData.item.price))
		{
			Global.gPlayerData.ConsumeMoney(itemData.item.price);
			if (Global.gPlayerData.buyItemDic.ContainsKey(itemData.item.ID))
			{
				Global.gPlayerData.buyItemDic[itemData.item.ID] += 1;
			}
			else
			{
				Global.gPlayerData.buyItemDic.Add(itemData.item.ID, 1);
			}

			EventManager.Trigger(EventEnum.RefreshShopOtherList);
		}
		else
		{
			TipsMgr.GetInstance().ShowTips("coinEnough");
		}
	}

	public override void updateItem(int index)
	{
		base.updateItem(index);
		var pool = ItemMgr.GetInstance().GetItemList();
		itemData = pool[index];

		nameText.SetText(itemData.item.name, itemData.item.level.ToString());
		descText.SetText(itemData.item.desc, itemData.item.value.ToString());

		m_Icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/" + itemData.item.icon);

		// The numeric value is shown as a percent, e.g. 15 shows 15%.
		m_numTxt.text = itemData.item.value + "%";
		decimal moneyData = itemData.item.price;
		curState = itemData.curType;

		// Reset to the buyable look before the switch so no state from an earlier binding remains;
		// HaveBuy then hides the button, while UnLock keeps it visible but disabled.
		this.diamondIconImg.gameObject.SetActive(true);
		this.shopButton.gameObject.SetActive(true);
		this.shopButton.interactable = true;
		this.m_BuyText.gameObject.SetActive(false);
		this.priceText.gameObject.SetActive(true);
		this.lockText.gameObject.SetActive(false);
		switch (itemData.curType)
		{
			case ItemMgr.BuyTypeEnum.CanBuy:
				diamondIconImg.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/money");
				ExtendTool.FormatCoin(priceText, moneyData, 2);
				break;
			case ItemMgr.BuyTypeEnum.HaveBuy:
				this.diamondIconImg.gameObject.SetActive(false);
				this.m_BuyText.gameObject.SetActive(true);
				this.priceText.gameObject.SetActive(false);
				this.shopButton.gameObject.SetActive(false);
				break;
			case ItemMgr.BuyTypeEnum.UnLock:
				{
					this.diamondIconImg.gameObject.SetActive(false);
					this.priceText.gameObject.SetActive(false);
					this.lockText.gameObject.SetActive(true);
					shopButton.interactable = false;
				}
				break;
		}
	}
}
