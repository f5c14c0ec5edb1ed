/*
 * A toggle row for one loot kind, identified by its sibling index, that shows the kind's image,
 * count, total sell price and favourite mark from DataMgr. A first tap locks (favourites) the loot
 * and a second tap unlocks it, and each is followed by a redraw from DataMgr.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LootTglCtrl : TglCtrl
{
    public Image lootImg;
    public TextMeshProUGUI priceTMP;
    public TextMeshProUGUI infoTMP;
    public TextMeshProUGUI qtyTMP;

    private int thisQty;
    private int thisIndex;

    //PrivateMethod
    protected override void Awake()
    {
        base.Awake();
        thisIndex = transform.GetSiblingIndex();

        //set loot img
        lootImg.sprite = DBMgr.Instance.getLootSpr(thisIndex);
    }

    //Main
    public void updateLootPnl()
    {
        var lootQty = DataMgr.Instance.getLootQty(thisIndex);
        // A negative quantity counts as not yet discovered: both texts are cleared, a question
        // mark is shown and the image is blacked out.
        if (lootQty < 0)
        {//?
            qtyTMP.SetText(string.Empty);
            priceTMP.SetText(string.Empty);
            infoTMP.SetText("?");
            lootImg.color = Color.black;
            return;
        }
        {
            //loot
            if (DataMgr.Instance.getlockFlg(thisIndex))
            {//fav
                infoTMP.SetText("<sprite=\"gh_loots\" index=25>");
                // The toggle is forced on to match a locked loot, so the row reflects the stored
                // favourite state.
                thisTgl.isOn = true;
            }
            else
            {
                infoTMP.SetText(string.Empty);
            }
            if (lootImg.color != Color.white)
            {
                lootImg.color = Color.white;
            }

            //qty
            qtyTMP.SetText(lootQty.ToString());

            //sell price
            var totalPrice = checked(lootQty * DataMgr.Instance.lootUnitPrice[thisIndex]);
            // The total is quantity times unit price in a checked context, so an int overflow
            // throws OverflowException instead of wrapping; for example, 3 items at 50 each shows
            // 150.
            priceTMP.SetText("<sprite=\"gh_loots\" index=24>" + totalPrice.ToString());
        }
    }

    //UI Method
    public void sellBtnPressed()
    {
        DataMgr.Instance.sellLoot(thisIndex);
    }

    //override
    public override void OnFirstClick()
    {
        //一回タップされた

        //ふぁぼった
        DataMgr.Instance.lockLoot(thisIndex, true);
        updateLootPnl();
    }

    public override void OnSecondClick()
    {
        //二回タップされた

        //ふぁぼけした
        DataMgr.Instance.lockLoot(thisIndex, false);
        updateLootPnl();
    }
}
