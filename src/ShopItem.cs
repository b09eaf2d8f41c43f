/*
 * A shop row cell for one car. updateItem binds the cell to a zero-based index into the car table
 * and takes the buy state from the highest unlocked car, then shows a coin price with any
 * discount, a diamond price, or a locked look. onBuyClick reads the state and car cached by the
 * last updateItem, checks funds, and requests a box car through an event. Currency is spent only
 * inside that event's callback, once a car was actually placed. Init must run once before either
 * method, since it caches every child widget and attaches both click handlers.
 */
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : ItemCell
{
	private Text idText;

	private Image iconImg;

	private Text nameText;

	private Button shopButton;

	private Button _VideoBtn;

	private Text priceText;

	private Image diamondIconImg;

	//折扣
	private GameObject m_DiscountObj;
	private Text m_ValueText;
	private Text m_DiscountText;

	private Text m_DescText;

	/// <summary>
	/// Buy state and car row written by the last updateItem; onBuyClick reads both, so updateItem
	/// must have run before any click.
	/// </summary>
	private ShopLockEnum curState;
	private CarDesc carData;
	/// <summary>
	/// One instance reused for every purchase from this cell; it is re-initialised right before
	/// each CreateBoxCar event.
	/// </summary>
	private CacheCarData m_CacheCarData;

	public override void Init(GameObject go)
	{
		base.Init(go);
		idText = transform.Find("Id").GetComponent<Text>();
		iconImg = transform.Find("Icon").GetComponent<Image>();
		nameText = transform.Find("name").GetComponent<Text>();
		m_DiscountObj = transform.Find("discount").gameObject;
		m_DiscountObj.SetActive(false);
		m_ValueText = transform.Find("discount/value").GetComponent<Text>();
		m_DiscountText = transform.Find("discount/text").GetComponent<Text>();
		m_DiscountText.SetText("Discount");

		shopButton = transform.Find("UIShopButton").GetComponent<Button>();
		shopButton.onClick.AddListener(() =>
		{
			onBuyClick();
		});
		_VideoBtn = transform.Find("UIVideoButton").GetComponent<Button>();
		_VideoBtn.onClick.AddListener(() => { onVideoBtnClick(); });

		priceText = transform.Find("UIShopButton/priceText").GetComponent<Text>();

		m_DescText = transform.Find("descText").GetComponent<Text>();
		m_DescText.SetText("unLock");

		transform.Find("UIVideoButton/priceText").GetComponent<Text>().SetText("mianfei");

		diamondIconImg = transform.Find("UIShopButton/DiamondIcon").GetComponent<Image>();

		m_CacheCarData = new CacheCarData();
	}


	private void onVideoBtnClick()
	{
		SoundMgr.GetInstance().Play2DSound(AudioType.BuyCar);
	}

	/// <summary>
	/// On success, extends the free-car timer and rebinds this cell to the bonus car of the highest
	/// unlocked car; bonusCar_level is one-based, so level 4 maps to index 3.
	/// </summary>
	private void RewardResut(bool isSuccess)
	{
		if (isSuccess)
		{
			Global.gPlayerData.fFreeGetCarTime += GameDefine.FreeGetCarTime;
			int maxLockId = Global.gPlayerData.iMaxLockedCarId;
			CarDesc desc = TableMgr.GetInstance().GetCarDesc(maxLockId);
			EventManager.Trigger(EventEnum.RefreshFreeGetCar, desc.bonusCar_level);
			EventManager.Trigger(EventEnum.RefreshShopRedPoint);
			updateItem(desc.bonusCar_level - 1);
		}
		else
		{
			Debug.Log("观看购买车视频失败");
		}
	}

	/// <summary>
	/// 购买车辆
	/// </summary>
	private void onBuyClick()
	{
		SoundMgr.GetInstance().Play2DSound(AudioType.BuyCar);
		if (curState == ShopLockEnum.Coin)
		{
			// The price is recomputed at click time with the same formula as updateItem: a base
			// price of 1000 with a 0.2 discount buff costs 1000 × (1 − 0.2) = 800.
			decimal moneyData = PowerUpMgr.getShopPirce(carData.ID) *
			                    (decimal) (1f - ShopMgr.GetInstance().GetOtherShopBuff(ShopItemEffectType.Discount));
			if (Global.gPlayerData.JudgeMoneyIsFull(moneyData))
			{
				m_CacheCarData.Init(carData.ID, CarBoxType.Type01, false);
				// No money is taken yet; the callback gets null when no car could be placed and
				// then only shows the garage-full tip.
				EventManager.Trigger(EventEnum.CreateBoxCar, m_CacheCarData,
					(CarItem item) =>
					{
						if (item != null)
						{
							Global.gPlayerData.ConsumeMoney(moneyData);
							// Purchase counts are indexed by ID − 1, so car IDs are expected to
							// start at 1.
							Global.gPlayerData.buyCarsNum[carData.ID - 1]++;
							EventManager.Trigger(EventEnum.GetCar, carData.level);
							EventManager.Trigger(EventEnum.RefreshBuyGunBtn, PowerUpMgr.getMostCostEffectiveCar());
							EventManager.Trigger(EventEnum.RefreshShopCarList);
							float number = 0;
							// Pop effect: the new car's icon scales from 0 to 1.05 over 0.2 s,
							// then eases back to 1 over another 0.2 s; both tweens write the same
							// captured number.
							var tween = DOTween.To(() => number, x => number = x, 1.05f, 0.2f).SetEase(Ease.InSine);
							tween.OnUpdate(() => { item.GunIconGameObject.transform.localScale = new Vector3(number, number, number); });
							tween.OnComplete(() =>
							{
								var tween1 = DOTween
									.To(() => number, x => number = x, 1, 0.2f).SetEase(Ease.InSine);
								tween1.OnUpdate(() =>
								{
									item.GunIconGameObject.transform.localScale =
										new Vector3(number, number, number);
								});
							});
							PowerUpMgr.CheckNeedShowBuyCarFreeLevelUp(item);
						}
						else
						{
							TipsMgr.GetInstance().ShowTips("GarageFull");
						}
					});
			}
		}
		else if (curState == ShopLockEnum.Diamond)
		{
			// The diamond price comes straight from the table, with no discount buff applied.
			int diamond = carData.buy_diamond;
			if (Global.gPlayerData.JudgeDiamondIsFull(diamond))
			{
				m_CacheCarData.Init(carData.ID, CarBoxType.Type01, false);
				EventManager.Trigger(EventEnum.CreateBoxCar, m_CacheCarData,
					(CarItem item) =>
					{
						if (item != null)
						{
							Global.gPlayerData.ConsumeDiamond(diamond);
							EventManager.Trigger(EventEnum.GetCar, carData.level);
							float number = 0;
							var tween = DOTween.To(() => number, x => number = x, 1.05f, 0.2f).SetEase(Ease.InSine);
							tween.OnUpdate(() => { item.GunIconGameObject.transform.localScale = new Vector3(number, number, number); });
							tween.OnComplete(() =>
							{
								var tween1 = DOTween
									.To(() => number, x => number = x, 1, 0.2f).SetEase(Ease.InSine);
								tween1.OnUpdate(() =>
								{
									item.GunIconGameObject.transform.localScale =
										new Vector3(number, number, number);
								});
							});
						}
						else
						{
							TipsMgr.GetInstance().ShowTips("GarageFull");
						}
					});
			}
			else
			{
				TipsMgr.GetInstance().ShowTips("DiamondUnEnoug");
			}
		}
	}

	public override void updateItem(int index)
	{
		base.updateItem(index);
		int _index = index + 1;
		idText.text = _index.ToString();
		// index is zero-based into the car table, while _index is the one-based number shown and
		// compared with levels, e.g. index 0 shows 1.
		var pool = TableMgr.GetInstance().GetCarDescList();
		carData = pool[index];

		iconImg.sprite = ResourceMgr.LoadSprite("UIAtlas/Shadow/shadow_" + carData.icon);
		nameText.SetText(carData.name);

		decimal moneyData = PowerUpMgr.getShopPirce(carData.ID) *
		                    (decimal) (1f - ShopMgr.GetInstance().GetOtherShopBuff(ShopItemEffectType.Discount));
		int diamond = carData.buy_diamond;
		int unlock = Global.gPlayerData.iMaxLockedCarId;
		CarDesc unlockDesc = TableMgr.GetInstance().GetCarDesc(unlock);
		curState = ShopMgr.GetInstance().isShopUnLock(carData.ID);
		// Every element is reset to the default look before the switch, so nothing from an earlier
		// binding of this cell survives.
		diamondIconImg.gameObject.SetActive(true);
		shopButton.interactable = true;
		shopButton.gameObject.SetActive(true);
		m_DiscountObj.SetActive(false);
		m_DescText.gameObject.SetActive(false);
		iconImg.color = Color.white;
		switch (curState)
		{
			case ShopLockEnum.Coin:
				diamondIconImg.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/money");
				ExtendTool.FormatCoin(priceText, moneyData, 2);
				// Coin buying is disabled while the player cannot afford it; the badge shows the
				// buff as a percent, e.g. 0.2 becomes 20%.
				shopButton.interactable = Global.gPlayerData.JudgeMoneyIsFull(moneyData);
				float discount = ShopMgr.GetInstance().GetOtherShopBuff(ShopItemEffectType.Discount);
				if (discount > 0)
				{
					m_DiscountObj.SetActive(true);
					m_ValueText.text = discount * 100 + "%";
				}
				break;
			case ShopLockEnum.Diamond:
				diamondIconImg.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/diamond");
				ExtendTool.FormatCoin(priceText, diamond, 2);
				break;
			case ShopLockEnum.UnLock:
				{
					// Locked cars numbered up to the highest unlocked car keep their normal
					// colour; later ones are drawn black.
					if (_index <= unlock)
					{
						iconImg.color = Color.white;
					}
					else
					{
						iconImg.color = Color.black;
					}

					diamondIconImg.gameObject.SetActive(false);
					priceText.text = string.Empty;
					m_DescText.gameObject.SetActive(true);
					shopButton.interactable = false;
				}
				break;
		}

		float leftFreeTime = Global.gPlayerData.fFreeGetCarTime;
		// The video button appears only when the free timer is exactly zero and this row's number
		// equals the unlocked car's bonusCar_level (−1 means none); it then replaces the buy
		// button and hides the discount badge.
		if (leftFreeTime == 0f)
		{
			if (unlockDesc.bonusCar_level != -1)
			{
				if (_index == unlockDesc.bonusCar_level)
				{
					shopButton.gameObject.SetActive(false);
					_VideoBtn.gameObject.SetActive(true);
					m_DiscountObj.SetActive(false);
				}
				else
				{
					this._VideoBtn.gameObject.SetActive(false);
				}
			}
			else
			{
				this._VideoBtn.gameObject.SetActive(false);
			}
		}
		else
		{
			this._VideoBtn.gameObject.SetActive(false);
		}
	}
}
