/*
 * Holds the store products keyed by pack type and turns them into a cached list for the shop UI.
 * It also maps each pack type to the diamonds it grants. The list is built from shopDic lazily on
 * first request.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class UIDiamondShopMgr
{
    private static UIDiamondShopMgr g_Instance;

    public bool isInitData = false;
    /// <summary>
    /// Stays null until filled elsewhere; until then GetShopList returns an empty list.
    /// </summary>
    public Dictionary<PayItemType, Product> shopDic = null;//服务器商品

    private List<ProductItem> m_ShopList=null;

    public UIDiamondShopMgr()
    {

    }

    public static UIDiamondShopMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new UIDiamondShopMgr();
        }
        return g_Instance;
    }

    public List<ProductItem> GetShopList()
    {
        // An empty cached list is rebuilt on every call, so a call made before shopDic was filled
        // does not stay empty.
        if (m_ShopList==null||m_ShopList.Count==0)
        {
            m_ShopList = new List<ProductItem>();
            if (shopDic==null)
            {
                return m_ShopList;
            }
            foreach (KeyValuePair<PayItemType, Product> pair in shopDic)
            {
                // The Invail key is left out of the shop. Item order follows the dictionary's
                // enumeration order.
                if (pair.Key!= PayItemType.Invail)
                {
                    ProductItem item = new ProductItem();
                    item.data = pair.Value;
                    item.type = pair.Key;
                    m_ShopList.Add(item);
                }
            }
        }
        return m_ShopList;
    }

    public class ProductItem
    {
        public Product data;
        public PayItemType type;
    }
    public int GetDiamondByType(PayItemType type)
    {
        // Any type not listed below, such as Invail, yields 0 diamonds.
        int rewardDiamond = 0;
        switch (type)
        {
            case PayItemType.Coin30:
                rewardDiamond = 30;
                break;
            case PayItemType.Coin180:
                rewardDiamond = 180;
                break;
            case PayItemType.Coin420:
                rewardDiamond = 420;
                break;
            case PayItemType.Coin960:
                rewardDiamond = 960;
                break;
            case PayItemType.Coin2250:
                rewardDiamond = 2250;
                break;
            case PayItemType.Coin5700:
                rewardDiamond = 5700;
                break;
        }
        return rewardDiamond;
    }

  
}
