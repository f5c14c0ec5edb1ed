/*
 * A fading message dialog with an OK button and an optional cancel button that reports the choice
 * to a callback supplied by the caller. setOkDialog fills in the text, registers the callback and
 * fades the dialog in. OK asks the callback whether the dialog may close, saves game data unless
 * the dialog was opened OK-only, then fades out and hands the object to EntityMgr for removal.
 * Cancel passes false to the callback and always closes.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class OkDialogCtrl : MonoBehaviour
{
    #region public

    /// <summary>
    /// Returning false from the callback on OK keeps the dialog open; on cancel the return value is
    /// ignored.
    /// </summary>
    public delegate bool okCallback(bool isOk);
    #endregion

    #region private

    okCallback thisCallback;
    TextMeshProUGUI msgTMP;
    CanvasGroup thisCG;
    Text okBtnText;
    Text cancelBtnText;
    GameObject cancelBtn;

    //set中はOk以外で閉じることを禁止するために使用
    public bool isSet;

    //okのみの場合は、保存しない
    public bool okOnly;
    #endregion

    #region protected
    protected float fadetime = 0.4f;

    #endregion

    #region Unity下の関数
    // Use this for initialization
    void Awake()
    {
        msgTMP = GetComponentInChildren<TextMeshProUGUI>();
        thisCG = GetComponent<CanvasGroup>();
        // The button texts and the cancel button are found by the fixed child names Btns/okBtn and
        // Btns/cancelBtn, so renaming those children breaks Awake.
        okBtnText = transform.Find("Btns").Find("okBtn").GetComponentInChildren<Text>();
        cancelBtnText = transform.Find("Btns").Find("cancelBtn").GetComponentInChildren<Text>();
        cancelBtn = transform.Find("Btns").Find("cancelBtn").gameObject;
    }
    //-----------------------------------------
    #endregion

    #region Publicな関数
    public void setOkDialog(string str, bool canCancel, okCallback callback)
    {
        msgTMP.SetText(str);
        thisCallback += callback;
        isSet = true;
        okOnly = !canCancel;
        cancelBtn.gameObject.SetActive(canCancel);
        thisCG.DOFade(1, fadetime);
    }

    public void setBtnText(string okText, string cancelText)
    {
        okBtnText.text = okText;
        cancelBtnText.text = cancelText;
    }

    /// <summary>
    /// Noだったら、Falseを格納
    /// </summary>
    public virtual void okBtnPressed()
    {
        var canClose = true;
        if (thisCallback != null)
        {
            canClose = thisCallback(true);
        }

        if (canClose)
        {
            if (!okOnly)
            {
                SaveMgr.Instance.safeSaveData();
            }
            StartCoroutine(aDestroyDialog());
        }
        else
        {
            //いいえ、まだ、戻る
        }
    }

    public void cancelBtnPressed()
    {
        if (thisCallback != null)
        {
            thisCallback(false);
        }
        StartCoroutine(aDestroyDialog());
    }

    public IEnumerator aDestroyDialog()
    {
        // Turning off raycast blocking first stops the buttons from taking further presses during
        // the fade; removal waits the same fadetime as the fade.
        thisCG.blocksRaycasts = false;
        thisCG.DOFade(0, fadetime);
        yield return new WaitForSeconds(fadetime);
        EntityMgr.Instance.destroyDialog(gameObject);
    }
    #endregion
}
