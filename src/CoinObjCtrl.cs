/*
 * Flies a coin to the coin icon with an accelerating ease, animating the chest at the start and
 * destroying the coin on arrival.
 */
using DG.Tweening;
using UnityEngine;

public class CoinObjCtrl : MonoBehaviour
{
	public void gotoCoinIcon(float duration = 1f)
	{
		ViewMgr.Instance.animChest();
		base.transform.DOMove(ViewMgr.Instance.getCoinPos(), duration).SetEase(Ease.InCubic).OnComplete(delegate
		{
			Object.Destroy(base.gameObject);
		});
	}
}
