/*
 * Fills one shop panel for thisTierType with the stone reward and the store price, both from
 * IAPMgr, and starts that tier's purchase when its button is pressed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class IapPnlCtrl : MonoBehaviour
{
	private TextMeshProUGUI desTMP;

	private Text iapBtnText;

	public IAPMgr.TierType thisTierType;

	private void Awake()
	{
		// Needs children named desTMP and iapBtn, or Awake fails.
		desTMP = base.transform.Find("desTMP").GetComponent<TextMeshProUGUI>();
		iapBtnText = base.transform.Find("iapBtn").GetComponentInChildren<Text>();
	}

	public void setShopPnl()
	{
		string text = DBMgr.Instance.getStr("purchaseStone") + "\n" + IAPMgr.Instance.getStoneRewardQty((int)thisTierType) + "<sprite=\"gh_loots\" index=33>";
		desTMP.SetText(text);
		iapBtnText.text = IAPMgr.Instance.getProductPriceString(thisTierType);
	}

	public void shopBtnPressed()
	{
		IAPMgr.Instance.BuyConsumable(thisTierType);
	}
}
