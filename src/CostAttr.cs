/*
 * Accumulates a price in money, stones and loot materials, formats it as rich text with sprite
 * icons, and checks and pays it against DataMgr. The adders clamp or saturate so totals stay in
 * range.
 */
using UnityEngine;

public class CostAttr
{
	public long moneyCost;

	public int[] stoneCost = new int[DataMgr.maxStoneTyp];

	public int[] lootCost = new int[DataMgr.maxLootTyp];

	public void addMoneyCost(long num)
	{
		try
		{
			moneyCost = checked(moneyCost + num);
		}
		catch
		{
			// Overflow saturates at maxMoney instead of wrapping to a negative cost.
			moneyCost = DataMgr.maxMoney;
		}
	}

	public void addStoneCost(int index, int num)
	{
		if (index < 0 || index >= DataMgr.maxStoneTyp)
		{
			Debug.Log("wrong index:" + index);
		}
		else
		{
			// Negative amounts can lower a cost, but not below zero.
			stoneCost[index] = Mathf.Clamp(stoneCost[index] + num, 0, DataMgr.maxStone);
		}
	}

	public void addMatCost(int index, int num)
	{
		if (index < 0 || index >= DataMgr.maxLootTyp)
		{
			Debug.Log("wrong index:" + index);
		}
		else
		{
			lootCost[index] = Mathf.Clamp(lootCost[index] + num, 0, DataMgr.maxMatQty);
		}
	}

	public string getCostStr()
	{
		string text = string.Empty;
		if (moneyCost > 0)
		{
			text = moneyCost.ToString("N0") + "<sprite=\"gh_loots\" index=24> ";
		}
		for (int i = 0; i < DataMgr.maxStoneTyp; i++)
		{
			if (stoneCost[i] > 0)
			{
				// Stone i uses sprite index 32 + i, so stone 1 uses 33, while loot j uses index j.
				text += stoneCost[i].ToString("N0") + "<sprite=\"gh_loots\" index=" + (32 + i) + "> ";
			}
		}
		for (int j = 0; j < DataMgr.maxLootTyp; j++)
		{
			if (lootCost[j] > 0)
			{
				text += lootCost[j].ToString("N0") + "<sprite=\"gh_loots\" index=" + j + "> ";
			}
		}
		return text;
	}

	public bool checkCost(bool withLog = false)
	{
		bool isEnough = DataMgr.Instance.checkMoney(moneyCost);
		for (int i = 0; i < DataMgr.maxStoneTyp; i++)
		{
			// The &= runs every check instead of stopping at the first shortfall.
			isEnough &= DataMgr.Instance.checkStone(i, stoneCost[i]);
		}
		for (int j = 0; j < DataMgr.maxLootTyp; j++)
		{
			isEnough &= DataMgr.Instance.checkMat(j, lootCost[j]);
		}
		if (!isEnough && withLog)
		{
			Debug.Log("not enough cost");
		}
		return isEnough;
	}

	public void payCost()
	{
		// Nothing is spent unless checkCost passes for the whole cost.
		if (!checkCost())
		{
			return;
		}
		DataMgr.Instance.setMoney(-moneyCost, true);
		for (int i = 0; i < DataMgr.maxStoneTyp; i++)
		{
			if (stoneCost[i] > 0)
			{
				DataMgr.Instance.consumeStone((StoneType)i, stoneCost[i]);
			}
		}
		for (int j = 0; j < DataMgr.maxLootTyp; j++)
		{
			DataMgr.Instance.setLoot(j, -lootCost[j], true);
		}
	}
}
