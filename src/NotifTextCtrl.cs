/*
 * A short-lived notice text: setAlartText writes the message, and after lifeTime seconds the
 * canvas group fades out over fadeTime and the object is destroyed. With the defaults it is gone
 * 1.4 seconds after being set.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using TMPro;

public class NotifTextCtrl : MonoBehaviour
{
    public TextMeshProUGUI thisTMP;
    [SerializeField]
    CanvasGroup thisCG;

    private float lifeTime = 1f;
    private float fadeTime = 0.4f;

    //Main
    public void setAlartText(string str)
    {
        thisTMP.SetText(str);
        StartCoroutine("autoDestroy");
    }

    IEnumerator autoDestroy()
    {
        yield return new WaitForSeconds(lifeTime);
        thisCG.DOFade(0, fadeTime)
            .OnComplete(() =>
            {
                Destroy(gameObject);
            });
    }
}
