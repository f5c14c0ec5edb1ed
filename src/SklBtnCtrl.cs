/*
 * A skill button that fires its skill through DataMgr, disables itself and refills its image over
 * the cooldown the skill returns. The button becomes usable again once the fill reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class SklBtnCtrl : MonoBehaviour
{
    TextMeshProUGUI coolDownTMP;
    public SklType thisSkl;
    public float Timer { get; set; }

    private Button thisBtn;
    private Image thisBtnImg;

    //Unity
    private void Awake()
    {
        coolDownTMP = GetComponentInChildren<TextMeshProUGUI>();
        thisBtnImg = GetComponent<Image>();
        thisBtn = GetComponent<Button>();
    }

    //Main
    public void sklBtnPressed()
    {
        var coolTime = DataMgr.Instance.useSkl(thisSkl);
        thisBtn.interactable = false;
        thisBtnImg.fillAmount = 0;

        startCoolDown(coolTime);
    }

    public void startCoolDown(float coolDownTime)
    {
        // Timer only records the cooldown length; nothing here counts it down.
        Timer = coolDownTime;
        thisBtnImg.DOFillAmount(1, coolDownTime)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                thisBtn.interactable = true;
                coolDownTMP.SetText(string.Empty);
            });
    }

    public void completeCoolDown()
    {
        // Completing the fill tween jumps the fill to 1 and runs its OnComplete, which re-enables
        // the button at once.
        thisBtnImg.DOComplete();
    }
}
