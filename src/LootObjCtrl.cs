/*
 * A dropped loot item that hops from the enemy to its place, then flies to the chest when
 * gotoChest is called. There, destroyObj adds one unit of the loot to DataMgr with a sound and a
 * chest animation, then removes the object. GlowObjCtrl overrides destroyObj to grant stones
 * instead.
 */
using DG.Tweening;
using UnityEngine;

public class LootObjCtrl : MonoBehaviour
{
	public int thisLootID;

	public SpriteRenderer objImg;

	public SpriteRenderer shdImg;

	public bool isGrounded;

	public float jumpPow = 1f;

	public void setLootImg(int lootID)
	{
		thisLootID = lootID;
		objImg.sprite = DBMgr.Instance.getLootSpr(lootID);
		shdImg.sprite = objImg.sprite;
		jumpObj();
	}

	public void gotoChest(float duration = 0.2f)
	{
		// Completing the hop first snaps the sprite and shadow to their landed spot before the
		// flight.
		shdImg.transform.DOComplete();
		objImg.transform.DOComplete();
		base.transform.DOMove(ViewMgr.Instance.getChestPos(false), duration).SetEase(Ease.Linear).OnComplete(delegate
		{
			destroyObj();
		});
	}

	public virtual void destroyObj()
	{
		ViewMgr.Instance.animChest();
		AudioMgr.Instance.requestSfx((int)SfxType.clct, withThrottle: true);
		DataMgr.Instance.addLoot(thisLootID, 1);
		Object.Destroy(base.gameObject);
	}

	[ContextMenu("jump")]
	public void jumpObj()
	{
		objImg.transform.position = ViewMgr.Instance.getEnemyPos(false);
		// jumpPow sets both the jump height and its duration.
		objImg.transform.DOLocalJump(Vector3.zero, jumpPow, 1, jumpPow).SetEase(Ease.Linear).OnComplete(delegate
		{
			isGrounded = true;
		});
		shdImg.transform.position = ViewMgr.Instance.getEnemyPos(false);
		shdImg.transform.DOLocalMove(Vector3.zero, jumpPow).SetEase(Ease.Linear);
	}
}
