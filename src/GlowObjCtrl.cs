/*
 * A loot object that grants stoneVal stones of the iap_free type instead of loot when collected.
 */
using System.Collections;
using UnityEngine;

public class GlowObjCtrl : LootObjCtrl
{
	public ParticleSystem thisPS;

	public int stoneVal;

	public override void destroyObj()
	{
		thisPS.Stop();
		ViewMgr.Instance.animChest();
		AudioMgr.Instance.requestSfx((int)SfxType.clct, withThrottle: true);
		DataMgr.Instance.setStone((int)StoneType.iap_free, stoneVal, true);
		StartCoroutine(aDestroyObj());
	}

	private IEnumerator aDestroyObj()
	{
		// The one-second delay before destroying lets the stopped particle system's particles fade
		// out.
		yield return new WaitForSeconds(1f);
		Object.Destroy(base.gameObject);
	}
}
