/*
 * Plays an actor's sprite animations as coroutines, and every change of crntAnimType stops the
 * running one and starts the one for the new state. Idle loops forever at interval. Attack steps
 * through atk, timing each frame from atkFrameTime, then switches back to idle. Down plays once
 * and stays on its last frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class ActorObjCtrl : MonoBehaviour
{
	public enum AnimType
	{
		idle,
		attack,
		down
	}

	private SpriteRenderer thisSR;

	public List<Sprite> idle;

	public List<Sprite> atk;

	public List<Sprite> down;

	public List<float> atkFrameTime = new List<float>
	{
		0.02f,
		0.02f,
		0.02f,
		0.08f
	};

	private float stepTimer;

	public ReactiveProperty<AnimType> crntAnimType = new ReactiveProperty<AnimType>(AnimType.idle);

	[Range(0.02f, 0.5f)]
	public float interval = 0.2f;

	private Coroutine animCoroutine;

	public bool isOn = true;

	[EnumLabel(typeof(AnimType))]
	public bool[] nextAnimFlg = new bool[Enum.GetNames(typeof(AnimType)).Length];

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
				animCoroutine = StartCoroutine(atkAnim());
				break;
			case AnimType.down:
				animCoroutine = StartCoroutine(downAnim());
				break;
			}
		});
	}

	private void OnEnable()
	{
		if (animCoroutine != null)
		{
			StopCoroutine(animCoroutine);
		}
		// Re-enabling always restarts idle but leaves crntAnimType unchanged.
		animCoroutine = StartCoroutine(idleAnim());
	}

	private IEnumerator atkAnim()
	{
		for (int i = 0; i < atk.Count; i++)
		{
			thisSR.sprite = atk[i];
			// atkFrameTime needs at least as many entries as atk has sprites.
			yield return new WaitForSeconds(atkFrameTime[i]);
		}
		crntAnimType.Value = AnimType.idle;
	}

	private IEnumerator downAnim()
	{
		for (int i = 0; i < down.Count; i++)
		{
			thisSR.sprite = down[i];
			yield return new WaitForSeconds(interval);
		}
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
		crntAnimType.Value = AnimType.idle;
	}

	public void startAnim(AnimType aType = AnimType.attack)
	{
		// ReactiveProperty only notifies on a new value, so passing through idle turns a repeat of
		// the same type into a change and restarts that animation.
		crntAnimType.Value = AnimType.idle;
		crntAnimType.Value = aType;
	}
}
