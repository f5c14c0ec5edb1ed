/*
 * A two-layer stat bar: the front slider shows the current value, and the rear slider leads or
 * trails it in a tint that marks an increase or a decrease. Both overloads turn crnt and max into
 * a 0..1 ratio, update the optional label, and then either snap both sliders or animate the gap
 * closed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class StatBarCtrl : MonoBehaviour
{
    public Slider frontBar;
    public Slider rearBar;
    public Image rearFill;
    public TextMeshProUGUI infoTMP;
    public Color incCol = new Color(0, 1, 0, 0.5F);
    public Color decCol = new Color(1, 0, 0, 0.5F);
    [Range(0.1f, 1)]
    public float easeSpd = 0.4f;

    //Main
    public void setStatBar(int crnt, int max, bool withAnim = true)
    {
        // A max of zero or less shows a full bar; for example, crnt 30 and max 120 give 0.25.
        var statPoint = max > 0 ? ((float)crnt / max) : 1;

        if (infoTMP != null)
        {
            infoTMP.SetText(crnt + " / " + max);
        }

        if (!withAnim)
        {
            frontBar.value = statPoint;
            rearBar.value = statPoint;
            return;
        }

        // Running tweens are finished first, so the comparison below uses the settled bar value.
        frontBar.DOComplete();
        rearBar.DOComplete();

        // On a rise the rear jumps ahead in incCol and the front eases up to it; on a fall or no
        // change the front drops at once and the rear eases down in decCol, leaving the lost
        // amount visible for a moment.
        if (statPoint > frontBar.value)
        {
            rearFill.color = incCol;
            rearBar.value = statPoint;
            frontBar.DOValue(statPoint, easeSpd).SetEase(Ease.InCubic);
        }
        else
        {
            rearFill.color = decCol;
            frontBar.value = statPoint;
            rearBar.DOValue(statPoint, easeSpd).SetEase(Ease.InCubic);
        }
    }

    public void setStatBar(long crnt, long max, bool withAnim = true)
    {
        var statPoint = max > 0 ? ((float)crnt / max) : 1;

        if (infoTMP != null)
        {
            // This long overload formats with thousands separators, unlike the int overload.
            infoTMP.SetText(crnt.ToString("N0") + " / " + max.ToString("N0"));
        }

        if (!withAnim)
        {
            frontBar.value = statPoint;
            rearBar.value = statPoint;
            return;
        }

        frontBar.DOComplete();
        rearBar.DOComplete();

        if (statPoint > frontBar.value)
        {
            rearFill.color = incCol;
            rearBar.value = statPoint;
            frontBar.DOValue(statPoint, easeSpd).SetEase(Ease.InCubic);
        }
        else
        {
            rearFill.color = decCol;
            frontBar.value = statPoint;
            rearBar.DOValue(statPoint, easeSpd).SetEase(Ease.InCubic);
        }
    }
}
