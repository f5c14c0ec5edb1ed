/*
 * A floating text that pops in scale, drifts 0.6 units up over initLifeTime while fading to 30%
 * alpha, and destroys itself when the move ends.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class PopupTextCtrl : MonoBehaviour
{
    public float initLifeTime = 1f;
    private TextMeshPro thisTMP;

    //Unity
    private void Awake()
    {
        thisTMP = GetComponent<TextMeshPro>();
    }

    //Main
    public void setPopupText(string str)
    {
        thisTMP.SetText(str);

        //anime
        Vector3 animeDir = Vector3.up * 0.6f;
        transform.DOPunchScale(Vector3.one, 0.2f, 10, 1);
        thisTMP.DOFade(0.3f, initLifeTime).SetEase(Ease.InExpo);
        transform.DOLocalMove(transform.localPosition + animeDir, initLifeTime)
            .OnComplete(() =>
            {
                autoDestroy();
            })
            .SetEase(Ease.Linear);
    }

    //Private
    private void autoDestroy()
    {
        // Pending tweens on the transform are completed before Destroy.
        transform.DOComplete();
        Destroy(gameObject);
    }

    /// <summary>
    /// Editor context-menu entry for previewing the animation.
    /// </summary>
    [ContextMenu("testPopup")]
    public void testPopup()
    {
        setPopupText("Test!");
    }
}
