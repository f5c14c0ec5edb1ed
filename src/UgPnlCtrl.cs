/*
 * One upgrade row: Awake finds its buttons and texts by child name and sets the icon from
 * thisUgType, and updateUgBtn decides whether the upgrade button is usable. The ugRein type has
 * its own rule and is usable only past stage 100. Other types must be under their upgrade limit
 * and able to pay the next cost.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UgPnlCtrl : MonoBehaviour
{
    [SerializeField]
    Image ugIcon;

    private Button ugBtn;
    private Button ug10Btn;
    private TextMeshProUGUI desTMP;
    private TextMeshProUGUI costTMP;
    public UgType thisUgType;
    private int thisIndex;

    //Unity
    private void Awake()
    {
        thisIndex = transform.GetSiblingIndex();
        ugBtn = transform.Find("ugBtn").GetComponent<Button>();
        ug10Btn = transform.Find("ug10Btn").GetComponent<Button>();
        desTMP = transform.Find("desTMP").GetComponent<TextMeshProUGUI>();
        costTMP = transform.Find("ugBtn").GetComponentInChildren<TextMeshProUGUI>();

        //set ug icon
        ugIcon = transform.Find("Icon").GetComponent<Image>();
        ugIcon.sprite = DBMgr.Instance.getUgSpr((int)thisUgType);
    }

    //Main
    public void updateUgPnl(string info, string cost)
    {
        desTMP.SetText(info);
        costTMP.SetText(cost);
        updateUgBtn();
    }

    public void updateUgBtn()
    {
        if (thisUgType == UgType.ugRein)
        {
            // Example: stage 100 leaves the button disabled and stage 101 enables it; the cost
            // text is refreshed here for this type.
            ugBtn.interactable = DataMgr.Instance.crntStage.Value > 100;
            //set cost
            var costStr = DataMgr.Instance.getNextCostStr(thisUgType);
            costTMP.SetText(costStr);
            return;
        }

        //normal
        var cost = DataMgr.Instance.getNextCost(thisUgType);
        // Once the limit check fails, the button stays off whatever the cost.
        if (!DataMgr.Instance.tCheckUpgradeLim(thisUgType))
        {
            ugBtn.interactable = false;
            return;
        }
        ugBtn.interactable = cost.checkCost(false);
    }

    /// <summary>
    /// Reports the interactable state that updateUgBtn last set.
    /// </summary>
    public bool canUpdate()
    {
        return ugBtn.IsInteractable();
    }

    #region--UI Method--
    public void ugBtnPressed()
    {
        DataMgr.Instance.incUgLv(thisUgType);
    }
    public void ug10BtnPressed()
    {
        // Up to ten single upgrades, stopping at the first one incUgLv reports as failed, so a
        // partial batch keeps the levels already bought.
        for (var i = 0; i < 10; ++i)
        {
            if (!DataMgr.Instance.incUgLv(thisUgType))
            {//stop when failed
                break;
            }
        }
    }
    #endregion

}
