/*
 * Holds one actor's identity and per-rank stat tables, filled from a database record by
 * setActorAttr. The getters read the atkFreq, dmgRate and statVal entries at the current rank, and
 * getDPS combines the player's attack, scaled by dmgRate, with atkFreq.
 */
using UnityEngine;
using System.Linq;
using System;

[Serializable]
public class ActorAttr
{
	public string actorName;

	public int actorUID;

	public int actorRank;

	/// <summary>
	/// Always rank + 1, kept in step only through setActorRank.
	/// </summary>
	private int actorLv;

	public StatType actorStatType;

	public bool isDeployed;

	public ActorType actorType;

	public float[] atkFreq = new float[DataMgr.maxActorLv];

	public float[] dmgRate = new float[DataMgr.maxActorLv];

	public int[] statVal = new int[DataMgr.maxActorLv];

	public void setActorAttr(int uid, int rank = 0)
	{
		var cdr = DBMgr.Instance.getCDR(uid);

		actorUID = uid;

		setActorRank(rank);

		actorName = cdr._name[GameMgr.Instance.getLangIndex()];

		actorStatType = (StatType)Enum.Parse(typeof(StatType), cdr._statType);

		// The record's lists become new arrays, replacing the ones sized by maxActorLv.
		statVal = cdr._statVal.ToArray();
		atkFreq = cdr._atkFreq.ToArray();
		dmgRate = cdr._dmgRate.ToArray();

		isDeployed = false;
	}

	public int getUID()
	{
		return actorUID;
	}

	public StatType getStatType()
	{
		return actorStatType;
	}

	public int getActorLv()
	{
		return actorLv;
	}

	public int getActorRank()
	{
		return actorRank;
	}

	public void rankUpActor()
	{
		setActorRank(actorRank + 1);
	}

	public int getStatVal()
	{
		return statVal[actorRank];
	}

	public float getAtkFreq()
	{
		return atkFreq[actorRank];
	}

	public float getDmgRate()
	{
		return dmgRate[actorRank];
	}

	public int getDmg()
	{
		return PlayerMgr.Instance.getHeroAtk(getDmgRate());
	}

	public int getDPS()
	{
		int dmg = getDmg();
		// Damage is divided by atkFreq and rounded up, so 10 damage with atkFreq 0.4 gives 25.
		dmg = Mathf.CeilToInt(dmg / getAtkFreq());

		return dmg;
	}

	private void setActorRank(int rank)
	{
		actorRank = rank;
		actorLv = actorRank + 1;
	}
}
