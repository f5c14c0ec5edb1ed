/*
 * On each timer action while the bag has space, collects loot objects, one per point of the
 * mimicPow stat with companions.
 */
using UnityEngine;

public class ChestTimeCtrl : TimeCtrl
{
	public GameObject fullSpr;

	public float clctSpd = 0.5f;

	public void setChestTimer(float intervalTime, float clctTime = 0.5f)
	{
		// While mimicPowUp is on, new timer settings are ignored.
		if (!DataMgr.Instance.mimicPowUp.Value)
		{
			setTimer(intervalTime);
			clctSpd = clctTime;
		}
	}

	public override void doAction()
	{
		if (DataMgr.Instance.checkBagHasSpace())
		{
			for (int i = 0; i < DataMgr.Instance.getHeroStatsValWithCom(StatType.mimicPow); i++)
			{
				EntityMgr.Instance.clctLootObj(clctSpd);
			}
		}
	}
}
