/*
 * A menu toggle whose sibling index selects the panel that UIMgr.showCG shows on the first tap.
 * pressThisTgl lets code set the toggle and trigger the same display; a second tap does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class MenuTglCtrl : TglCtrl
{
    private int thisIndex;

    //Unity
    protected override void Awake()
    {
        base.Awake();
        thisIndex = transform.GetSiblingIndex();
    }

    //Main
    //GoupているメソッドからTglを変更すると再度OnFirstClick()が発火されるため、それを回避
    public void pressThisTgl(bool isOn)
    {
        thisTgl.isOn = isOn;
        if (isOn)
        {
            OnFirstClick();
        }
    }

    //Callback Method
    public override void OnFirstClick()
    {
        //タグ1回
        UIMgr.Instance.showCG(thisIndex, false);
    }

    public override void OnSecondClick()
    {
    }
}
