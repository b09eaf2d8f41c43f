/*
 * Displays the player's coin and diamond totals and animates changes to them. OnEnable and
 * OnDisable manage the subscription to the money-effect event and the effect object. Active and
 * Hide separately add and remove the handlers for the two text-refresh events, so a caller must
 * pair them. Money changes count up over a short tween, while diamond changes are written at once.
 * Each punch-scale animation kills the previous one on the same target before starting a new one.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class UICurrency : MonoBehaviour {

    public Text MoneyText;
    public Text DiamondText;
    public RectTransform MoneyTrans;
    public RectTransform DiamondTrans;
    public RectTransform DiamondIconTrans;
    public RectTransform MoneyIconTrans;

    /// <summary>
    /// Set in Awake, so it refers to whichever instance woke last.
    /// </summary>
    public static UICurrency Instance;
    public GameObject MoneyEffectObj;

    private Tweener punchScale;
    private Vector3 moneyTextValue = new Vector3(0.2f, 0.2f, 0.2f);
    private Vector3 diamondTextValue = new Vector3(0.2f, 0.2f, 0.2f);

    private Tweener diamondScale;
    private Tweener moneyScale;

    void Awake()
    {
        Instance = this;
    }

    void Start () {
	}

    void OnEnable()
    {
        Refresh();
        MoneyEffectObj.SetActive(false);
        // Subscribed here and removed in OnDisable, so the handler lives only while the object is
        // enabled.
        EventManager.Add<MoneyType>(EventEnum.MoneyEffectPlayUpdate, MoneyEffectPlayUpdate);
    }

    void MoneyEffectPlayUpdate(MoneyType type)
    {
        if (type == MoneyType.Diamond)
        {
            PlayDiamondIconScaleAnimation();
        }
        else
        {
            PlayMoneyIconScaleAnimation();
        }
    }

    void OnDisable()
    {
        EventManager.Remove<MoneyType>(EventEnum.MoneyEffectPlayUpdate, MoneyEffectPlayUpdate);
        MoneyEffectMgr.GetInstance().CloseMoneyEffect();
    }
	
	void Update () {
	}

    public void Refresh()
    {
        // Reads the totals straight from player data, so the display is correct even when no
        // refresh event arrived while the object was disabled.
        ExtendTool.FormatCoin(MoneyText, Global.gPlayerData.nOwnMoney);
        ExtendTool.FormatCoin(DiamondText, Global.gPlayerData.iOwnDiamond);
    }


    public void Active()
    {
        registerEvent();
    }

    public void Hide()
    {
        unRegisterEvent();
    }

    private void registerEvent()
    {
        EventManager.Add<decimal, decimal>(EventEnum.RefreshOwnMoneyText, UpdateMoneyText);
        EventManager.Add(EventEnum.RefreshDiamondText, UpdateDiamondText);
    }

    private void unRegisterEvent()
    {
        EventManager.Remove<decimal, decimal>(EventEnum.RefreshOwnMoneyText, UpdateMoneyText);
        EventManager.Remove(EventEnum.RefreshDiamondText, UpdateDiamondText);
    }

    private void UpdateMoneyText(decimal oldMoneyData, decimal changeMoneyData)
    {
        // The tween drives a 0-to-1 fraction of the change. With oldMoneyData 1000 and
        // changeMoneyData 500, the text shows 1250 halfway through and 1500 at the end.
        float number = 0;
        float endNumber = 1;
        float playTime = 0.2f;
        decimal curMoneyData = 0;
        Tween tween = DOTween.To(() => number, x => number = x, endNumber, playTime);
        tween.OnUpdate(
            () =>
            {
                curMoneyData = oldMoneyData + changeMoneyData * (decimal)number; ExtendTool.FormatCoin(MoneyText, curMoneyData);
            }
            );
        tween.OnComplete(
            () =>
            {
                // Rewrites the last value computed in OnUpdate as the final text.
                ExtendTool.FormatCoin(MoneyText, curMoneyData);
            }
            );

        // Killing a running punch and resetting the scale to one keeps overlapping punches from
        // leaving the text at an offset size.
        if (punchScale != null)
        {
            punchScale.Kill();
            MoneyText.transform.localScale = Vector3.one;
        }
        // Punches the scale by 0.2 on each axis over the same 0.2 seconds as the count-up, with a
        // vibrato of 10, and restores the unit scale when done.
        punchScale = MoneyText.transform.DOPunchScale(moneyTextValue, playTime, 10).OnComplete(() =>
        {
            MoneyText.transform.localScale = Vector3.one;
        });
       
    }

    private void UpdateDaiBiText()
    {

    }

    private void UpdateDiamondText()
    {
        // Diamonds are shown at their new total with no count-up, unlike money.
        ExtendTool.FormatCoin(DiamondText, Global.gPlayerData.iOwnDiamond);
    }

    public void PlayDiamondIconScaleAnimation()
    {
        // Same kill-and-reset guard as for the money text, so repeated calls never stack.
        if(diamondScale!=null)
        {
            diamondScale.Kill();
            DiamondIconTrans.transform.localScale = Vector3.one;
        }
        diamondScale =DiamondIconTrans.transform.DOPunchScale(diamondTextValue, 0.2f, 10).OnComplete(() =>
        {
            DiamondIconTrans.transform.localScale = Vector3.one;
        });
    }

    public void PlayMoneyIconScaleAnimation()
    {
        if(moneyScale!=null)
        {
            moneyScale.Kill();
            MoneyIconTrans.transform.localScale = Vector3.one;
        }
        // Uses the same punch values as the diamond icon.
        moneyScale =MoneyIconTrans.transform.DOPunchScale(diamondTextValue, 0.2f, 10).OnComplete(() =>
        {
            MoneyIconTrans.transform.localScale = Vector3.one;
        });
    }

    public void PlayMoneyEffect()
    {
        MoneyEffectObj.SetActive(true);
    }
}
