/*
 * Animates the enemy sprite through crntAnimType. Idle loops the sprite list set by
 * setEnemySprite, and attack is a DOTween punch that returns to idle when done. Down tints the
 * sprite red and fades it out, and showSpr restores full white.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;

public class EnemyObjCtrl : MonoBehaviour
{
	public enum AnimType
	{
		idle,
		attack,
		down
	}

	private SpriteRenderer thisSR;

	public List<Sprite> idle;

	private float stepTimer;

	public ReactiveProperty<AnimType> crntAnimType = new ReactiveProperty<AnimType>(AnimType.idle);

	[Range(0.02f, 0.5f)]
	public float interval = 0.2f;

	private Coroutine animCoroutine;

	private void Awake()
	{
		thisSR = GetComponentInChildren<SpriteRenderer>();
		crntAnimType.Subscribe(delegate(AnimType x)
		{
			if (animCoroutine != null)
			{
				StopCoroutine(animCoroutine);
			}
			switch (x)
			{
			case AnimType.idle:
				animCoroutine = StartCoroutine(idleAnim());
				break;
			case AnimType.attack:
				// Finishing any running tween first keeps repeated punches from stacking offsets.
				thisSR.transform.DOComplete();
				thisSR.transform.DOPunchPosition(Vector3.right * 0.4f, 0.4f, 1).OnComplete(delegate
				{
					crntAnimType.Value = AnimType.idle;
				});
				break;
			case AnimType.down:
				thisSR.DOComplete();
				thisSR.color = Color.red;
				thisSR.DOColor(Color.clear, 1f);
				break;
			}
		});
	}

	public void showSpr()
	{
		thisSR.DOComplete();
		thisSR.color = Color.white;
	}

	public void setEnemySprite(int index)
	{
		idle = DBMgr.Instance.getEnemySpr(index);
	}

	private IEnumerator idleAnim()
	{
		while (true)
		{
			for (int i = 0; i < idle.Count; i++)
			{
				thisSR.sprite = idle[i];
				yield return new WaitForSeconds(interval);
			}
		}
	}

	public void startIdle()
	{
		// Shows the first frame at once, so idle must hold at least one sprite.
		thisSR.sprite = idle[0];
		crntAnimType.Value = AnimType.idle;
	}

	public void startAnim(AnimType aType = AnimType.attack)
	{
		// Passing through idle makes a repeated type count as a change, so the property notifies
		// again.
		crntAnimType.Value = AnimType.idle;
		crntAnimType.Value = aType;
	}
}
