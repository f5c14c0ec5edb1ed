/*
 * Displays one loot row's quantity and price with thousands separators, and sells that loot when
 * its button is pressed. The loot is identified by the panel's sibling position, read once in
 * Awake.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LootPnlCtrl : MonoBehaviour
{
    public TextMeshProUGUI qtyTMP;
    public TextMeshProUGUI priceTMP;
    public Image lockImage;

    private int thisIndex;

    //Unity
    void Awake()
    {
        thisIndex = transform.GetSiblingIndex();
    }

    //Main
    public void updateLootPnl(int qty, int price)
    {
        qtyTMP.SetText("x " + qty.ToString("N0"));
        priceTMP.SetText(price.ToString("N0"));
    }

    //UI Method
    public void sellBtnPressed()
    {
        DataMgr.Instance.sellLoot(thisIndex);
    }
}
