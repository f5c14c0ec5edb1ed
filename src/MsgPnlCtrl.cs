using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class MsgPnlCtrl : MonoBehaviour, IPointerDownHandler
{
    public Vector2 dir = Vector2.right * 10;
    [SerializeField]
    float lifeTime = 2.0f;
    float fadeTime = 0.4f;

    Transform thisPnlImg;
    CanvasGroup thisCG;
    Coroutine cAutoDisable;
    TextMeshProUGUI thisTMP;

    //Unity
    private void Awake()
    {
        thisPnlImg = transform.Find("Pnl");
        thisTMP = thisPnlImg.GetComponentInChildren<TextMeshProUGUI>();
        thisCG = GetComponent<CanvasGroup>();
    }

    #region ---Main---
    public void setMsgPnl(string str)
    {
        // Stop any earlier timer so a panel that is shown again gets a full lifeTime rather than
        // closing on the old schedule.
        if (cAutoDisable != null)
        {
            StopCoroutine(cAutoDisable);
        }
        // An earlier close fade ends now, so its callback cannot hide this message.
        thisPnlImg.DOComplete();
        thisCG.DOComplete();

        gameObject.SetActive(true);
        // The panel starts offset by dir and slides to the origin over one second while fading in.
        thisPnlImg.localPosition = dir;
        thisPnlImg.DOLocalMove(Vector3.zero, 1);
        thisCG.DOFade(1, fadeTime);
        thisCG.blocksRaycasts = true;

        thisTMP.SetText(str);
        // A lifeTime of zero or less keeps the panel open until it is tapped.
        if (lifeTime > 0)
        {
            cAutoDisable = StartCoroutine(autoDisable());
        }

    }

    IEnumerator autoDisable()
    {
        yield return new WaitForSeconds(lifeTime);
        disablePnl();
    }

    /// <summary>
    /// Fadeしつつ、消す
    /// </summary>
    public void disablePnl()
    {
        thisPnlImg.DOLocalMove(dir, 1);
        thisCG.blocksRaycasts = false;
        thisCG.DOFade(0, fadeTime)
            .OnComplete(() =>
            {
                // The object is deactivated only after the fade ends; setMsgPnl completes this
                // fade first, so it never hides a newer message.
                gameObject.SetActive(false);
            });
    }

    //Interface
    public void OnPointerDown(PointerEventData ped)
    {
        if (cAutoDisable != null)
        {
            StopCoroutine(cAutoDisable);
        }

        disablePnl();
    }

    #endregion
}
