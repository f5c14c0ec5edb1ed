using UnityEngine;
using Billing;

/// <summary>
/// The stone shop: sells the stone tiers through the store and adds paid stones at the bought-stone index.
/// </summary>
public class IAPMgr : MonoBehaviour
{
    // singleton
    private static IAPMgr instance = null;
    public static IAPMgr Instance
    {
        get { return instance; }
    }
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public enum TierType { small, medium, large }

    private string[] productIds = { "stone_small", "stone_medium", "stone_large" };
    public int[] stoneQtys = { 100, 550, 1200 };

    public int getStoneRewardQty(int tier)
    {
        return stoneQtys[tier];
    }

    public string getProductPriceString(TierType tier)
    {
        Product product = Store.getProduct(productIds[(int)tier]);
        return product == null ? "---" : product.priceString;
    }

    public void BuyConsumable(TierType tier)
    {
        Store.purchase(productIds[(int)tier], (product, paid) =>
        {
            if (!paid)
            {
                ViewModel.Instance.showMsg("Purchase failed.");
                return;
            }
            DataMgr.Instance.setStone((int)StoneType.iap_paid, stoneQtys[(int)tier], true);
            SaveMgr.Instance.saveDataAfterIAP();
        });
    }
}
