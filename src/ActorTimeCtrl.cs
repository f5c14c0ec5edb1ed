/*
 * Drives a deployed actor's attacks on the TimeCtrl timer. setActor copies the actor's attack
 * interval and damage, and updateActor refreshes them while on. Each doAction plays the attack
 * animation, damages the enemy and pops up the damage number.
 */
using UnityEngine;

public class ActorTimeCtrl : TimeCtrl
{
	public Transform actorSpr;

	public ActorAttr crntAA;

	public int actorDmg;

	private ActorObjCtrl thisAOC;

	private void Awake()
	{
		thisAOC = GetComponent<ActorObjCtrl>();
	}

	public void initActor()
	{
		crntAA = null;
		base.gameObject.SetActive(value: false);
		isOn = false;
		actorDmg = 0;
	}

	public void setActor(ActorAttr aa)
	{
		if (!(aa == null))
		{
			crntAA = aa;
			base.gameObject.SetActive(value: true);
			isOn = true;
			actorSpr.GetComponent<SpriteRenderer>().sprite = DBMgr.Instance.getHeroSpr(crntAA.actorUID);
			// Interval and damage are cached here, so updateActor must run after the actor or the
			// player's attack changes.
			interval = crntAA.getAtkFreq();
			actorDmg = PlayerMgr.Instance.getHeroAtk(crntAA.getDmgRate());
		}
	}

	public void updateActor()
	{
		if (!(crntAA == null) && isOn)
		{
			interval = crntAA.getAtkFreq();
			actorDmg = PlayerMgr.Instance.getHeroAtk(crntAA.getDmgRate());
		}
	}

	public override void doAction()
	{
		if (isOn)
		{
			thisAOC.startAnim();
			DataMgr.Instance.dmgEnemy(actorDmg);
			Vector3 pos = ViewMgr.Instance.getEnemyPos(true) + Vector3.up * 0.5f;
			string text = "<size=70%>" + actorDmg;
			EntityMgr.Instance.createPopupText(text, pos);
		}
	}
}
