using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the tap toggles: a tap that turns the toggle on calls OnFirstClick, one that turns it off
/// OnSecondClick. Setting isOn from code calls neither.
/// </summary>
public abstract class TglCtrl : MonoBehaviour, IPointerClickHandler
{
    protected Toggle thisTgl;

    protected virtual void Awake()
    {
        thisTgl = GetComponent<Toggle>();
    }

    // The Toggle sits before this component, so it has already flipped isOn for this tap.
    public void OnPointerClick(PointerEventData ped)
    {
        if (!thisTgl.interactable)
        {
            return;
        }
        if (thisTgl.isOn)
        {
            OnFirstClick();
        }
        else
        {
            OnSecondClick();
        }
    }

    public abstract void OnFirstClick();

    public abstract void OnSecondClick();
}
